/*
 * Handles a player attack on the K key, read through ControlFreak2 input. `attackTimer` counts up
 * between attacks. `calculatedHit` acts as a busy flag: Update sets it when an attack starts, and
 * `spawnAttackPrefab` flips it back after spawning the prefab. While it is set, the timer pauses
 * and new presses are ignored. With `isStopToAttack` on, an attack starts only when the vertical
 * axis is 0, and movement is locked during it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;
[RequireComponent(typeof(AudioSource))]
[System.Serializable]

public class PlayerAttack : MonoBehaviour
{
    public float attackDistance = 4f;
    public float attackDelay = 0.7f;
    public float attackTime = 1f;

    public static PlayerAttack ins;
    public GameObject bloodEffect;
    public bool useBloodEffect = false;
    public bool useHitEffect = false;
    public GameObject hitOtherEffect;
    public enum AttackType { Raycast, Trigger }
    public AttackType attackType;
    public Transform attackPoint;
    public GameObject attackPrefab;
    public bool isStopToAttack = false;

    public bool useImpactSounds = true;
    public bool useImpactOtherSounds = true;

    // Array with sound fx
    public List<AudioClip> attackSounds = new List<AudioClip>();
    public List<bool> foldOutListAttack = new List<bool>();

    public List<AudioClip> impactSounds = new List<AudioClip>();
    public List<bool> foldOutList = new List<bool>();

    public List<AudioClip> impactOtherSounds = new List<AudioClip>();
    public List<bool> foldOutListOther = new List<bool>();
    public List<string> HitTags = new List<string>();
    public int MinDamage = 25;
    public int MaxDamage = 50;
    private int damageMultiplier = 0;
    private bool calculatedHit = false;
    private RaycastHit hit;

    public float timer, attackTimer;

    private AudioSource _audioSource;
    private bool audioDisabled = false;
    private float attackSoundTimer = 0f;

    public bool useAttackSound = false;
    public int attackSoundSize = 0;
    public int impactSoundSize = 0;
    public int impactOtherSoundSize = 0;

    public void Awake()
    {
        ins = this;
    }

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();

        if (_audioSource == null)
        {
            //No AudioSource found. Disable audio
            audioDisabled = true;
        }

        // Starting at 2 with the default `attackTime` of 1 makes the first attack available at
        // once.
        attackTimer = 2f;
    }

    void Update()
    {
        if(!calculatedHit)
        attackTimer += Time.deltaTime;

        if (CF2Input.GetKeyDown(KeyCode.K) && attackTimer >= attackTime && !calculatedHit)
        {
            // While moving with `isStopToAttack` set, this stays false, so the press is dropped
            // without starting anything or resetting the timer.
            calculatedHit = !isStopToAttack || CF2Input.GetAxis("Vertical") == 0;
            if (isStopToAttack)
            {
                if (CF2Input.GetAxis("Vertical") == 0)
                {
                    StartCoroutine(lockMovementWhileAttack(attackTime));
                    StartCoroutine(spawnAttackPrefab(attackDelay));
                    attackTimer = 0;
                }

            }
            else
            {
                StartCoroutine(spawnAttackPrefab(attackDelay));
                attackTimer = 0;
            }

        }
    }

    IEnumerator lockMovementWhileAttack(float dur)
    {
        GetComponent<CharacterMotorC>().canControl = false;
        // Control is locked for one second longer than `dur`; with the default `attackTime` this
        // is 2 seconds.
        yield return new WaitForSeconds(dur + 1);

        GetComponent<CharacterMotorC>().canControl = true;
    }

    IEnumerator spawnAttackPrefab(float delay)
    {
        GetComponent<Animator>().SetBool("Attack", true);
        // The Animator's "Attack" bool is held for 0.5 seconds. The rest of `delay` follows, so
        // with 0.7 the prefab spawns 0.7 seconds after the press. A delay under 0.5 still spawns
        // after about 0.5 seconds.
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetBool("Attack", false);
        yield return new WaitForSeconds(delay - 0.5f);

        Instantiate(attackPrefab, attackPoint.transform.position, attackPoint.transform.rotation);

        if (useAttackSound)
        {
            // Picks a random clip, so `attackSounds` needs at least one entry when
            // `useAttackSound` is on.
            _audioSource.PlayOneShot(attackSounds[Random.Range(0, attackSounds.Count)]);
            attackSoundTimer = 0f;
        }

        // Clears the busy flag set in Update, so the timer resumes and the next attack can start.
        calculatedHit = !calculatedHit;
    }
}
