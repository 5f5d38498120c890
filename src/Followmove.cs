/*
 * Moves a small cat along the trail its target has walked, keeping it recordGap behind along that
 * trail; once scattered, it instead moves straight away from where the target stood. transport
 * must run before Update can follow a target, because Update reads the last point of path.
 */
using System.Collections.Generic;
using UnityEngine;

public class Followmove : MonoBehaviour
{
    //小猫咪的颜色：1、2、3，三只同色的猫咪合成一只大猫咪
    public int color;
    //是否已经在角色的猫咪队列里
    public bool isList = false;
    //跟随的目标：第一只猫咪跟随角色，其余的跟随前一只猫咪
    public Transform targetTf;
    //沿目标走过的路线与目标保持的距离
    public float recordGap = 1.0f;
    //散开的速度
    public float scatterSpeed = 5.0f;

    //目标走过的路线
    private List<Vector3> path = new List<Vector3>();
    private bool isScatter = false;
    private Vector3 scatterDirection;

    public void SetisList(bool b)
    {
        isList = b;
    }

    public void SetTargetTf(Transform tf)
    {
        targetTf = tf;
    }

    public void SetRecordGap(float gap)
    {
        recordGap = gap;
    }

    //从当前位置开始跟随目标
    public void transport()
    {
        path.Clear();
        path.Add(transform.position);
    }

    //离开队列，向远离目标的方向散开
    public void transport2()
    {
        isScatter = true;
        // targetTf must already be set here. y is zeroed so the cat scatters level with the
        // ground, and isScatter is never reset in this class.
        scatterDirection = transform.position - targetTf.position;
        scatterDirection.y = 0;
    }

    void Update()
    {
        if (isScatter)
        {
            transform.position += scatterDirection.normalized * scatterSpeed * Time.deltaTime;
            return;
        }
        if (!isList || !targetTf) return;

        // A new point is recorded only once the target has moved more than 0.01, so a target
        // standing still does not fill the list.
        if (Vector3.Distance(path[path.Count - 1], targetTf.position) > 0.01f) path.Add(targetTf.position);
        //沿路线从目标往回走recordGap的距离，就是猫咪的位置；路线还不够长时原地等待
        float rest = recordGap;
        // Walks back from the newest point. For example, with a gap of 1, a last segment of 0.6
        // and one before it of 2: rest drops to 0.4, and the cat stands 0.4/2, or a fifth, of the
        // way along that segment.
        for (int i = path.Count - 1; i > 0; i--)
        {
            float d = Vector3.Distance(path[i], path[i - 1]);
            if (d >= rest)
            {
                transform.position = path[i] + (path[i - 1] - path[i]) * (rest / d);
                // Drops the points older than the segment in use, so the list stays short.
                path.RemoveRange(0, i - 1);
                return;
            }
            rest -= d;
        }
    }
}
