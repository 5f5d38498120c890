/*
 * Drives a yellow monster with the same chase, warning circle, delayed trap and range-gated volley
 * loop as the red one, but with a different volley. Every makeBulletRate seconds it fires
 * numberPerTurn bulletAI bullets in an even ring. Each bullet is aimed by a temporary marker
 * placed one unit from the monster in its direction, and the marker is destroyed a second after
 * being handed over, once the bullet's Start has read it. Shooting begins only once makeTrap has
 * set isGround. The loop ends when the player is gone or StoryManagement reports needStopAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class monsterAIYellow : MonoBehaviour
{

    public float speed = 2f;
    public Rigidbody rb;
    public Transform TargetTF;

    public float makeBulletRate = 1f;

    public GameObject Bullet;
    public GameObject EmptyTarget;

    Transform nowTransform;

    public GameObject Trap;

    public GameObject warnCircle;

    public int TrapScale = 15;

    public int numberPerTurn = 8;

    public float radarRange = 50f;

    float gravity;

    float speedZ;

    public float score = 300f;

    bool isMakingBullet;

    bool isAttacking;

    bool isGround;

    void Start()
    {
        TargetTF = GameObject.FindGameObjectWithTag("Player").transform;
        rb = gameObject.GetComponent<Rigidbody>();

        speedZ = 0;
        gravity = 9.8f;

        GameObject warn = GameObject.Instantiate(warnCircle, gameObject.transform.position, Quaternion.identity);
        warn.transform.position = new Vector3(gameObject.transform.position.x, 0.75f, gameObject.transform.position.z);
        Invoke("makeTrap", 2f);
    }

    void makeTrap()
    {
        GameObject nowTrap = GameObject.Instantiate(Trap, gameObject.transform.position - new Vector3(0, 1f, 0), Quaternion.identity);
        nowTrap.transform.localScale = new Vector3(TrapScale, 0.01f, TrapScale);
        nowTrap.transform.parent = gameObject.transform;
        isGround = true;
    }

    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Vector3 moveDir = (TargetTF.position - gameObject.transform.position);
            // This moves a fixed speed-per-second step along the direction to the player, whatever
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
                StopCoroutine("makeBullet");
                isMakingBullet = false;
            }
        }
    }

    IEnumerator makeBullet()
    {
        // The condition is checked before each wait, so a stop request or a missing player during
        // the wait still lets one more volley fire.
        while (GameObject.FindGameObjectWithTag("Player")&&!GameObject.Find("StoryController").GetComponent<StoryManagement>().needStopAttack)
        {
            yield return new WaitForSeconds(makeBulletRate);
            GameObject.Find("AudioController").GetComponent<AudioManager>().playYellowMonsterAttackSE();
            isAttacking = true;

            var center = gameObject.transform.position;
            Vector3 targetPoint;
            float angle = 0f;
            Debug.Log("生成子弹");
            // With numberPerTurn of 0 the loop body never runs, so the division below is never
            // reached.
            for (int i = 0; i < numberPerTurn; i++)
            {
                // Markers lie on a unit circle at the monster's height: angle 0 gives (x + 1, y,
                // z) and angle 90 gives (x, y, z + 1).
                targetPoint.x = center.x + Mathf.Cos(angle * Mathf.Deg2Rad);
                targetPoint.y = gameObject.transform.position.y;
                targetPoint.z = center.z + Mathf.Sin(angle * Mathf.Deg2Rad);
                GameObject nowBullet = GameObject.Instantiate(Bullet, gameObject.transform.position, Quaternion.identity);
                GameObject nowTarget = GameObject.Instantiate(EmptyTarget, targetPoint, Quaternion.identity);
                nowBullet.GetComponent<bulletAI>().TargetTF = nowTarget.transform;
                Destroy(nowTarget, 1f);
                // 360 / numberPerTurn is integer division; with the default 8 the angles run 0,
                // 45, 90 and on up to 315.
                angle += 360/ numberPerTurn;
                Debug.Log(angle);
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
