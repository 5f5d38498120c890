/*
 * Moves the monster toward the Player-tagged object every frame, and marks its spawn spot with a
 * warning circle at y 0.75. After 2 s, makeTrap places a flat trap under it as a child and sets
 * isGround, which allows firing. While the player is within radarRange, the makeBullet loop shows
 * an aimed warning, then a blue bullet, then removes both. The loop is stopped only between
 * attacks, so a warning or bullet is never left behind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class monsterAIBlue : MonoBehaviour
{
    public Rigidbody rb;

    public Transform TargetTF;

    public float speed = 2.0f;
    /// <summary>
    /// Each firing cycle waits three times makeBulletRate/2: a pause, the warning, then the bullet.
    /// At rate 1, a cycle lasts 1.5 s.
    /// </summary>
    public float makeBulletRate = 1f;
    public int TrapScale = 15;
    public GameObject warning;
    public GameObject Bullet;
    public GameObject Trap;
    public GameObject warnCircle;
    private Transform nowTransform;
    public float radarRange = 50f;

    //分数
    public float score = 100f;
    //重力相关预留设置
    float gravity;
    /// <summary>
    /// Grows by gravity × deltaTime each Update and is reset when the monster touches the Plane.
    /// </summary>
    float speedZ;
    private bool isMakingBullet = false;
    private bool isAttacking = false;
    private bool isGround = false;
    void Start()
    {
        //初始化
        TargetTF = GameObject.FindGameObjectWithTag("Player").transform;
        rb = this.gameObject.GetComponent<Rigidbody>();
        speedZ = 0;
        gravity = 9.8f;
        // Firing cannot start until this runs, because only makeTrap sets isGround.
        Invoke("makeTrap", 2);
        Instantiate(warnCircle, this.gameObject.transform.position, Quaternion.identity).transform.position 
            = new Vector3(this.gameObject.transform.position.x, 0.75f, this.gameObject.transform.position.z);
    }

    private void makeTrap()
    {
        // The trap is scaled TrapScale on x and z and made nearly flat, 1 unit below the monster,
        // and parented so it travels with it.
        GameObject nowTrap = Instantiate(Trap, this.gameObject.transform.position - new Vector3(0, 1f, 0), Quaternion.identity);
        nowTrap.transform.localScale = new Vector3(TrapScale, 0.01f,TrapScale);
        nowTrap.transform.parent = gameObject.transform;
        isGround = true;
    }

    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            Vector3 moveDir = TargetTF.position - this.gameObject.transform.position;//不需要y坐标
            rb.MovePosition(transform.position + moveDir.normalized * speed * Time.deltaTime);

            nowTransform = this.gameObject.transform;
            speedZ += Time.deltaTime * gravity;
            // isMakingBullet keeps this check from starting a second loop while one is running.
            if ((this.gameObject.transform.position - TargetTF.position).magnitude <= radarRange  && isMakingBullet == false && isGround == true)
            {

                StartCoroutine("makeBullet");
                isMakingBullet = true;
                
            }
            // The isAttacking check makes sure the loop is never stopped while a warning or bullet
            // object exists.
            if((this.gameObject.transform.position - TargetTF.position).magnitude > radarRange && isMakingBullet == true && isAttacking == false && isGround == true)
            {
                StopCoroutine("makeBullet");
                isMakingBullet = false;
            }
        }
    }

    private IEnumerator makeBullet()
    {
        // Both conditions are checked once per cycle, so a cycle that has begun runs to the end.
        while (GameObject.FindGameObjectWithTag("Player") != null && GameObject.Find("StoryController").GetComponent<StoryManagement>().needStopAttack == false)
        {
            bool flag = false;
            yield return new WaitForSeconds(makeBulletRate / 2);
            GameObject.Find("AudioController").GetComponent<AudioManager>().playBlueMonsterStartSE();
            isAttacking = true;
            Debug.Log("生成子弹");
            GameObject nowWarning = Instantiate(warning, nowTransform.position, Quaternion.identity);
            nowWarning.transform.parent = this.gameObject.transform;
            // tempAngle = atan(dz/dx) in radians and lies within ±90°. Dividing by Deg2Rad turns
            // it into degrees. The flag picks 180 - angle when the player is on the -x side, so
            // the object's local +x axis points at the player. For example, if the player is 3
            // units +x and 3 units +z away, the angle is 45° and the y rotation is -45°.
            float tempAngle = Mathf.Atan((this.gameObject.transform.position.z - GameObject.FindGameObjectWithTag("Player").transform.position.z)
                / (this.gameObject.transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x));
            if (this.gameObject.transform.position.x > GameObject.FindGameObjectWithTag("Player").transform.position.x)
            {
                nowWarning.transform.localRotation = Quaternion.Euler(new Vector3(0, 180 - tempAngle / Mathf.Deg2Rad, 0));
                flag = true;
            }
            else
            {
                nowWarning.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle / Mathf.Deg2Rad, 0));
                flag = false;
            }
            
            yield return new WaitForSeconds(makeBulletRate / 2);
            GameObject.Find("AudioController").GetComponent<AudioManager>().playBlueMonsterAttackSE();
            Destroy(nowWarning);
            GameObject nowBullet = Instantiate(Bullet, nowTransform.position, Quaternion.identity);
            nowBullet.transform.parent = this.gameObject.transform;
            // Half the rate matches the final wait before Destroy, so the bullet's grow-and-shrink
            // cycle ends just as it is removed.
            nowBullet.GetComponent<blueBulletAI>().existingTime = makeBulletRate / 2;
            if (flag == true)
            {
                nowBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 180 - tempAngle / Mathf.Deg2Rad, 0));
            }
            else
            {
                nowBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle / Mathf.Deg2Rad, 0));
            }
            yield return new WaitForSeconds(makeBulletRate / 2);
            Destroy(nowBullet);
            isAttacking = false;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Touching the Plane clears speedZ and zeroes gravity, so speedZ stays at 0 from then on.
        if (collision.gameObject.tag == "Plane")
        {
            speedZ = 0.0f;
            gravity = 0f;
        }
    }
}
