/*
 * Projectile that flies along relativeDirection, turned by its own rotation, at Speed units per
 * second. It hits Emerald_AI targets whose tag is in PlayerAttack's HitTags, dealing minDamage to
 * maxDamage minus one, then shows a two-second hit effect and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BulletShotC : MonoBehaviour {

    public float Speed = 20.0f;
    public Vector3 relativeDirection = Vector3.forward;
    public float duration = 10;
    public int minDamage = 20;
    public int maxDamage = 40;
    public GameObject hitEffect;

    // Use this for initialization
    void Start()
    {
        // Kinematic so physics leaves it alone, and Update moves it by hand.
        GetComponent<Rigidbody>().isKinematic = true;
        Destroy(this.gameObject, duration);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dir = transform.rotation * relativeDirection;
        transform.position += dir * Speed * Time.deltaTime;
   }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Emerald_AI>() != null && PlayerAttack.ins.HitTags.Contains(other.gameObject.tag))
        {
            int Damage = Random.Range(minDamage, maxDamage);
            other.gameObject.GetComponent<Emerald_AI>().Damage(Damage, Emerald_AI.TargetType.Player);
            if (hitEffect)
            {
                Destroy(Instantiate(hitEffect, other.transform.position, other.transform.rotation), 2f);
            }
            // Other colliders are passed through, and the bullet lives until duration runs out.
            Destroy(this.gameObject);

        }
    }
}
