/*
 * Moves a bullet along a gravity arc from pointA to pointB. Once it touches a collider tagged
 * Plane, it switches to homing straight at TargetTF at speed and destroys itself five seconds
 * later. The spawner must assign pointA, pointB and TargetTF before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class redBulletAI : MonoBehaviour
{
    public Rigidbody rb;
    public float speed = 10f;
    public Transform TargetTF;
    Vector3 moveDir;
    Vector3 TargetPosition;
    Transform nowTransform;
    bool flyOver;

    public float ShotSpeed = 3f;
    public float g = -10f;
    float time;
    public Transform pointA;
    public Transform pointB;
    Vector3 firstSpeed;
    Vector3 Gravity;
    Vector3 currentAngle;
    float dTime;

    void Start()
    {
        //计算出炮弹飞行的时间
        time = Vector3.Distance(pointA.position, pointB.position) / ShotSpeed;
        transform.position = pointA.position;   //炮弹权利的移动了，因此我们需要把炮弹的初始点设为开始的位置
        // The vertical term cancels the drop caused by g, so the arc lands on pointB after time
        // seconds. For points 5 apart on level ground with ShotSpeed 3, time is about 1.67 and the
        // upward speed about 8.3.
        firstSpeed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time,
        (pointB.position.z - pointA.position.z) / time);       //这就是初速度
        Gravity = Vector3.zero;

        rb = gameObject.GetComponent<Rigidbody>();
        TargetPosition = TargetTF.position;
        moveDir = TargetPosition - gameObject.transform.position;
    }

    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            if (flyOver)
            {
                Vector3 homingDir = (TargetTF.position - gameObject.transform.position);
                rb.MovePosition(this.transform.position + homingDir.normalized * speed * Time.deltaTime);

                nowTransform = gameObject.transform;

                rb.MovePosition(this.transform.position + homingDir.normalized * speed * Time.deltaTime);
            }
            else {
                //以下的内容都是使子弹能够拥有重力系统

                Gravity.y = g * (dTime += Time.deltaTime);   //把重力分解到各个轴上

                transform.position += (firstSpeed + Gravity) * Time.deltaTime;   //重力公式
                // Pitch comes from the ratio of vertical velocity to horizontal speed and yaw from the
                // horizontal direction, so the nose tilts down as gravity overtakes the launch speed.
                currentAngle.x = -Mathf.Atan2(firstSpeed.y + Gravity.y, new Vector3(firstSpeed.x, 0, firstSpeed.z).magnitude) * Mathf.Rad2Deg; //炮弹角度的计算
                currentAngle.y = Mathf.Atan2(firstSpeed.x, firstSpeed.z) * Mathf.Rad2Deg;
                transform.eulerAngles = currentAngle;  //改变炮弹的角度
            }
        }
    }

    IEnumerator suicide()
    {
        while (true)
        {
            // Destroy ends the object on the first pass, so the loop body effectively runs once.
            yield return new WaitForSeconds(5f);
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Plane")
        {
            flyOver = true;
            StartCoroutine("suicide");
        }
    }

}
