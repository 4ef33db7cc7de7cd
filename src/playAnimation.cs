using UnityEngine;

public class playAnimation : MonoBehaviour
{
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Forces this state every frame, overriding any transition set elsewhere.
        anim.Play("Rex|Stand1B1");
    }
}
