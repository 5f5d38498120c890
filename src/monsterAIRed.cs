/*
 * Drives a red monster that walks straight at the object tagged Player, drops a flat trap under
 * itself two seconds after spawning, and only then starts shooting. Update starts the makeBullet
 * coroutine when the player is within radarRange and stops it when they leave. Each volley spawns
 * a random number of redBulletAI bullets. Each bullet gets the monster as its launch point, a
 * marker five units away as its landing point, and the player as its later homing target. The
 * isGround flag set by makeTrap keeps the monster from firing until its trap exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class monsterAIRed : MonoBehaviour
{

    public float speed = 2f;
    public Rigidbody rb;
    public Transform TargetTF;

    public float makeBulletRate = 1f;

    public int minBulletNumber = 1;
    public int maxBulletNumber = 3;

    public GameObject Bullet;
    public GameObject EmptyTarget;

    Transform nowTransform;

    public GameObject Trap;

    public GameObject warnCircle;

    public int TrapScale = 15;

    public float radarRange = 50f;

    float gravity;

    float speedZ;

    public float score = 100f;

    bool isMakingBullet;

    bool isAttacking;

    bool isGround;

    void Start()
    {
        TargetTF = GameObject.FindGameObjectWithTag("Player").transform;
        rb = gameObject.GetComponent<Rigidbody>();

        speedZ = 0;
        gravity = 9.8f;
        Invoke("makeTrap", 2f);

        GameObject warn = GameObject.Instantiate(warnCircle, gameObject.transform.position, Quaternion.identity);
        // The warning marker is pinned to height 0.75 at the monster's spawn position and is not
        // parented, so it stays where the monster appeared.
        warn.transform.position = new Vector3(gameObject.transform.position.x, 0.75f, gameObject.transform.position.z);
    }

    void makeTrap()
    {
        GameObject nowTrap = GameObject.Instantiate(Trap, gameObject.transform.position - new Vector3(0, 1f, 0), Quaternion.identity);
        // The trap is flattened to TrapScale by 0.01 by TrapScale and placed one unit below the
        // monster's centre; parenting makes it travel with the monster.
        nowTrap.transform.localScale = new Vector3(TrapScale, 0.01f, TrapScale);
        nowTrap.transform.parent = gameObject.transform;
        isGround = true;
    }

    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Vector3 moveDir = (TargetTF.position - gameObject.transform.position);
            // Normalising moveDir makes each step speed units per second toward the player, whatever
            // the distance.
            rb.MovePosition(this.transform.position + moveDir.normalized * speed * Time.deltaTime);

            nowTransform = gameObject.transform;

            speedZ = speedZ + Time.deltaTime * gravity;

            if ((gameObject.transform.position - TargetTF.position).magnitude <= radarRange && !isMakingBullet && isGround)
            {
                StartCoroutine("makeBullet");
                isMakingBullet = true;
            }
            else if ((gameObject.transform.position - TargetTF.position).magnitude > radarRange && isMakingBullet && !isAttacking && isGround)
            {
                // Clearing isMakingBullet lets the first branch restart the volley loop when the
                // player comes back in range.
                StopCoroutine("makeBullet");
                isMakingBullet = false;
            }
        }
    }

    IEnumerator makeBullet()
    {
        while (GameObject.FindGameObjectWithTag("Player") && !GameObject.Find("StoryController").GetComponent<StoryManagement>().needStopAttack)
        {
            yield return new WaitForSeconds(makeBulletRate);
            GameObject.Find("AudioController").GetComponent<AudioManager>().playRedMonsterAttackSE();
            isAttacking = true;
            Debug.Log("生成子弹");

            var center = gameObject.transform.position;
            Vector3 targetPoint;

            // Integer Random.Range excludes its upper bound, hence the +1; with the defaults this
            // yields 1, 2 or 3 bullets.
            int number = UnityEngine.Random.Range(minBulletNumber, maxBulletNumber + 1);
            for (int i = 0; i < number; i++)
            {
                // Each landing marker sits on a five-unit circle around the monster at its current
                // height; for angle 90 the marker is at (x, y, z + 5).
                float angle = UnityEngine.Random.Range(0, 360);
                targetPoint.x = center.x + Mathf.Cos(angle * Mathf.Deg2Rad) * 5;
                targetPoint.y = gameObject.transform.position.y;
                targetPoint.z = center.z + Mathf.Sin(angle * Mathf.Deg2Rad) * 5;
                GameObject nowBullet = GameObject.Instantiate(Bullet, gameObject.transform.position, Quaternion.identity);
                GameObject nowTarget = GameObject.Instantiate(EmptyTarget, targetPoint, Quaternion.identity);
                nowBullet.GetComponent<redBulletAI>().pointA = gameObject.transform;
                nowBullet.GetComponent<redBulletAI>().pointB = nowTarget.transform;
                nowBullet.GetComponent<redBulletAI>().TargetTF = GameObject.FindGameObjectWithTag("Player").transform;
            }

            isAttacking = false;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Plane")
        {
            speedZ = 0;
            gravity = 0;
        }

    }

}
