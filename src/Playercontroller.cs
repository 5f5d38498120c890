/*
 * Drives the player object: Update reads WASD into a facing axis and recomputes forwardDirection
 * from the head object, and FixedUpdate turns the body to that axis and pushes the Rigidbody along
 * forwardDirection. The `box` list holds collected followers in chain order, and each one trails
 * the one before it. Trigger contacts add or drop followers, change the score, toggle the trap
 * effects and set bigCatType. Whenever bigCatType is 0, RemoveBox merges three followers of one
 * color into a big-cat state (types 1 to 3), and that state decides which monster and bullet tags
 * the player can absorb. A bullet hit with an empty list sets gameover, which halts all movement
 * and input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Playercontroller : MonoBehaviour
{
    // 角色的移动速度
    public float speed = 2.0f;
    /// <summary>
    /// Starts at 1, so before any key is pressed charmove faces +z (angle 0).
    /// </summary>
    private float vertical = 1.0f;
    /// <summary>
    /// The speed actually applied, rebuilt every Update from speed, or twice speed while LeftShift
    /// is held.
    /// </summary>
    public float m_speed;

    public Rigidbody rb;

    /// <summary>
    /// Adds up seconds of play in Inputmove, so it only advances while gameover is false.
    /// </summary>
    public float nowtime = 0;
    public float removetime;

    private float horizontal = 0.0f;

    //角色头部的位置
    public GameObject head;
    //角色正前进的方向
    public Vector3 forwardDirection;

    //绑定给角色是否获得效果1
    public bool isGreenEffect = false;
    /// <summary>
    /// The color flags come from traps: green mirrors the WASD mapping, red runs the periodic
    /// follower drain, and blue marks that speed has been divided by 1.5.
    /// </summary>
    public bool isRedEffect = false;
    public bool isBlueEffect = false;
    //反转材质
    public Material[] catmaterial;
    //角色描边的颜色
    public Color EdgeColor;
    //角色溶解的参数
    public float DissolveAmount;

    //角色已经拥有的子猫咪集群
    public List<GameObject> box;

    //大猫咪的类型
    public int bigCatType;

    //角色死亡状态的参数
    public bool gameover = false;

    /// <summary>
    /// This and DissolveAmount are copied into the renderer's material every frame.
    /// </summary>
    public float DeathDissolveAmount;

    //逐帧动画控制器
    public Animator anim;

    //角色图片效果的渲染器
    public Renderer catrenderer;

    /// <summary>
    /// box has to be created here, because the trigger handlers and RemoveBox read box.Count.
    /// </summary>
    private void Start() {
        rb = this.gameObject.GetComponent<Rigidbody>();
        //初始化动态猫咪队列
        box = new List<GameObject>();
        catrenderer = GetComponent<Renderer>();
        m_speed = speed;
        anim = GetComponent<Animator>();
    }

    private void Update()
    {

        // Reading renderer.material gives this renderer its own material instance. These writes
        // run even after gameover, so changes to the two public fields still reach the shader.
        catrenderer.material.SetFloat("_DeathDissolveAmount", DeathDissolveAmount);
        catrenderer.material.SetFloat("_DissolveAmount", DissolveAmount);

        if (!gameover)
        {
            // The y component is dropped, so movement follows the horizontal line from the body to
            // the head rather than the input axes directly.
            forwardDirection = new Vector3(head.transform.position.x - transform.position.x, 0, head.transform.position.z - transform.position.z);

            Inputmove();

            // While no big cat is active, RemoveBox rescans the followers every frame. The scale
            // shows the state: 4 for normal, 4.8 for a big cat.
            if (bigCatType == 0) { RemoveBox(); transform.localScale = new Vector3(4, 4, 4); }
            if (bigCatType != 0) transform.localScale = new Vector3(4.8f, 4.8f, 4.8f);
            if (Input.GetKey(KeyCode.LeftShift))
            {
                m_speed = 2 * speed;
            }
            else m_speed = speed;
        }
    }
    private void FixedUpdate()
    {
        if(!gameover)charmove();
    }


    //输入控制方法
    private void Inputmove()
    {
        // GetKeyDown fires only on the press, so the chosen axis stays in place and the player
        // keeps moving without a held key.
        nowtime += Time.deltaTime;
        // 根据按下的WASD键来改变 z 轴和 x 轴的速度
        if (Input.GetKeyDown(KeyCode.W))
        {
            // With isGreenEffect set, all four keys give the opposite axis sign. For example, W
            // gives vertical -1.
            vertical = isGreenEffect ? -1 : 1;
            horizontal = 0;
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            vertical = 0;
            horizontal = isGreenEffect ? 1 : -1;
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            vertical = isGreenEffect ? 1 : -1;
            horizontal = 0;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            vertical = 0;
            horizontal = isGreenEffect ? -1 : 1;
        }


    }

    //角色移动方法
    private void charmove()
    {
        // For example, horizontal 1 and vertical 0 give atan2(1,0) = 90°, so the body faces +x.
        // Vertical -1 gives 180°.
        Vector3 direction = new Vector3(horizontal, 0, vertical).normalized;
        float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, angle, 0f);

        // Unity returns the fixed timestep from Time.deltaTime inside FixedUpdate. With m_speed 2
        // and a 0.02 s step, each call moves 0.04 units along the forwardDirection computed in the
        // previous Update.
        rb.MovePosition(transform.position + (forwardDirection.normalized) * m_speed * Time.deltaTime );

    }

    //角色触发器方法
    private void OnTriggerEnter(Collider collision)
    {
        // An AirBox reverses the current axis in both components.
        if(collision.gameObject.tag == "AirBox")
        {
            vertical = vertical * -1;
            horizontal = horizontal * -1;
        }
        //子猫咪跟随碰撞
        if (collision.gameObject.tag == "box")
        {
            //取反二进制
            if (!collision.gameObject.GetComponent<Followmove>().isList)
            {
                Boxadd(collision.gameObject);
                UIManagement.score += 10;
            }
        }
        //获取大猫咪
        if (collision.gameObject.tag == "enemy")
        {
            // The enemy tag resets the player to the normal state and material 0, and it is worth
            // 30 points.
            bigCatType = 0;
            catrenderer.material = catmaterial[0];
            Destroy(collision.gameObject);
            UIManagement.score += 30;
        }

        // Only a type-2 big cat destroys this monster, which returns the player to normal. If the
        // blue trap is active, speed is multiplied back by 1.5 here, because OnTriggerExit will
        // skip that once isBlueEffect is cleared. Any other state loses one follower.
        if (collision.gameObject.tag == "Monster")
        {
            if (bigCatType == 2) {
                GameObject.Find("AudioController").GetComponent<AudioManager>().playDestroyMonsterSE();
                Debug.Log("blue to blue");
                Destroy(collision.gameObject);

                bigCatType = 0;
                catrenderer.material = catmaterial[0];
                if (isBlueEffect) speed *= 1.5f;
                isBlueEffect = false;
                
            }
            else
            {
                Debug.Log("blue to other");
                Boxminus();
            }
        }

        if (collision.gameObject.tag == "MonsterRed")
        {
            if (bigCatType == 3)
            {
                GameObject.Find("AudioController").GetComponent<AudioManager>().playDestroyMonsterSE();
                Destroy(collision.gameObject);
                bigCatType = 0;
                catrenderer.material = catmaterial[0];
                isRedEffect = false;
                // Stopping by name matches the string-based StartCoroutine in the Trap branch.
                StopCoroutine("redEffect");
            }
            else
            {
                Boxminus();
            }
        }

        if (collision.gameObject.tag == "MonsterYellow")
        {
            if (bigCatType == 1)
            {
                GameObject.Find("AudioController").GetComponent<AudioManager>().playDestroyMonsterSE();
                Destroy(collision.gameObject);
                bigCatType = 0;
                catrenderer.material = catmaterial[0];
                isGreenEffect = false;
            }
            else
            {
                Boxminus();
            }
        }



        // A bullet whose color matches the big-cat type (red 3, blue 2, yellow 1) passes through
        // untouched. Otherwise it costs one follower and is destroyed, and with no followers left
        // the player dies and the bullet stays.
        if (collision.gameObject.tag == "redBullet" )
        {
            if (bigCatType != 3)
            {
                if (box.Count > 0)
                {
                    Boxminus();
                    Destroy(collision.gameObject);
                }
                else
                {
                    gameover = true;
                    anim.SetBool("isDeath", true);
                }
            }
        }

        if (collision.gameObject.tag == "buleBullet" )
        {
            if (bigCatType != 2)
            {
                if (box.Count > 0)
                {
                    Boxminus();
                    Destroy(collision.gameObject);
                }
                else
                {
                    gameover = true;
                    anim.SetBool("isDeath", true);
                }
            }
        }
        if (collision.gameObject.tag == "yellowBullet" )
        {
            if (bigCatType != 1)
            {
                if (box.Count > 0)
                {
                    Boxminus();
                    Destroy(collision.gameObject);
                }
                else
                {
                    gameover = true;
                    anim.SetBool("isDeath", true);
                }

            }
        }

        // TrapController.collor 1 starts the follower drain, 2 mirrors the controls, and 3 divides
        // speed by 1.5 (2 becomes about 1.333). Update then rebuilds m_speed from the new speed.
        if (collision.gameObject.tag == "Trap")
        {
            if (collision.GetComponent<TrapController>().collor == 1)
            {
                isRedEffect = true;
                StartCoroutine("redEffect");
            }

            if (collision.GetComponent<TrapController>().collor == 2)
            {
                isGreenEffect = true;
            }

            if (collision.GetComponent<TrapController>().collor == 3)
            {

                isBlueEffect = true;
                speed /= 1.5f;
            }
        }
    }

    /// <summary>
    /// Leaving a trap undoes what entering it did. Color 3 multiplies speed back by 1.5.
    /// </summary>
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "Trap")
        {
            if (collision.GetComponent<TrapController>().collor == 1)
            {
                isRedEffect = false;
                StopCoroutine("redEffect");
            }

            if (collision.GetComponent<TrapController>().collor == 2)
            {
                isGreenEffect = false;
            }

            if (collision.GetComponent<TrapController>().collor == 3)
            {
       
                isBlueEffect = false;
                speed *= 1.5f;
            }
        }
    }

    //掉血方法
    private IEnumerator redEffect()
    {
        // Removes one follower every 3 seconds until the coroutine is stopped by name.
        while (true)
        {
            yield return new WaitForSeconds(3f);
            Debug.Log("掉血");
            Boxminus();
        }
    }

    //猫咪掉血方法（还是蛮复杂的，要处理猫咪的销毁和数据管理的问题）
    public void Boxminus()
    {
        // The loss sound plays even when the list is already empty.
        GameObject.Find("AudioController").GetComponent<AudioManager>().playLoseCatSE();
        if (box.Count > 0)
        {

            // The tail is removed because no other follower targets it, so the rest of the chain
            // keeps its targets.
            GameObject cat = box[box.Count - 1];
            box.RemoveAt(box.Count - 1);

            Destroy(cat);
        }
    }

    //猫咪添加方法
    public void Boxadd(GameObject box1)
    {
        // The follower is flagged first, so the isList check in OnTriggerEnter rejects any repeat
        // contact.
        box1.GetComponent<Followmove>().SetisList(true);
        GameObject.Find("AudioController").GetComponent<AudioManager>().playEatCatSE();
        // The first follower targets the player, gets a record gap of 0.5 and is placed 0.5 units
        // toward -x. Each later follower targets the current tail and is placed 0.5 units toward
        // +x from it.
        if (box.Count <= 0)
        {
            box1.GetComponent<Followmove>().SetTargetTf(this.gameObject.transform);
            box1.GetComponent<Followmove>().SetRecordGap(0.5f);//设置猫咪的跟随速度 
            box1.transform.position = transform.position + new Vector3(-0.5f, 0, 0);
            box1.GetComponent<Followmove>().transport();
            box.Add(box1);
        }
        else
        {
            box1.GetComponent<Followmove>().SetTargetTf(box[box.Count - 1].transform);
            box1.transform.position = box[box.Count - 1].transform.position + new Vector3(0.5f, 0, 0);
            box1.GetComponent<Followmove>().transport();
            box.Add(box1);
        }
    }

    //猫咪转化大猫咪方法
    public void RemoveBox()
    {
        // Indices are grouped by Followmove.color: 1 into r, 2 into b, 3 into g. The scan stops at
        // the first color to reach three. For example, colors [1,2,1,1] fill r at i=3, which gives
        // bigCatType 1. Setting bigCatType right away also stops Update from calling this again
        // and starting a second merge.
        List<int> r = new List<int>();
        List<int> b = new List<int>();
        List<int> g = new List<int>();

        for(int i = 0; i < box.Count;i++)
        {
              
            switch(box[i].GetComponent<Followmove>().color)
            {
                case 1:
                    r.Add(i);
                    break;

                case 2:
                    b.Add(i);
                    break;

                case 3:
                    g.Add(i);
                    break;
            }

            if(r.Count == 3)
            {
                bigCatType = 1;
                StartCoroutine(RemoveSmallCat(r));
                break;
            }
            if(b.Count == 3)
            {
                bigCatType = 2;
                StartCoroutine(RemoveSmallCat(b));
                break;
            }
            if(g.Count == 3)
            {
                bigCatType = 3;
                StartCoroutine(RemoveSmallCat(g));
                break;
            }
        }
    }

    /// <summary>
    /// The objects are copied out of the list before the wait, because Boxminus or Boxadd can shift
    /// the indices during the 0.3 s pause. The index list n is used only before the first yield.
    /// </summary>
    private IEnumerator RemoveSmallCat(List<int> n)
    {
        Debug.Log("start Remove");
        List<GameObject> cats = n.ConvertAll(i => box[i]);
        for (int j = 0; j < 3; j++)
        {
            //让小猫散开
            box[n[j]].GetComponent<Followmove>().transport2();
        }
        switch (bigCatType)
        {
            case 1:
                //身体变色 播放动画
                GameObject.Find("AudioController").GetComponent<AudioManager>().playBecomeBigSE();
                // Each branch plays the transformation animation, waits 0.3 s, then applies the
                // edge color and the material that matches the type.
                anim.Play("changetoblue", 0, 0f);
                yield return new WaitForSeconds(0.3f);

                catrenderer.material.SetColor("_EdgeColor", Color.yellow);
                catrenderer.material = catmaterial[1];
                bigCatType = 1;

                    break;
            case 2:
                
                GameObject.Find("AudioController").GetComponent<AudioManager>().playBecomeBigSE();
                anim.Play("changetoblue", 0, 0f);
                yield return new WaitForSeconds(0.3f);
                
                catrenderer.material.SetColor("_EdgeColor", Color.blue);
                catrenderer.material = catmaterial[2];
                bigCatType = 2;
                break;

            case 3:
                
                GameObject.Find("AudioController").GetComponent<AudioManager>().playBecomeBigSE();
                anim.Play("changetoblue", 0, 0f);
                yield return new WaitForSeconds(0.3f);
                
                catrenderer.material.SetColor("_EdgeColor", Color.red);
                catrenderer.material = catmaterial[3];
                bigCatType = 3;
                break;
        }
        
        // Each cat is found by its current index and skipped if it has already left the list. The
        // follower that moves into the freed slot is retargeted to the one before it, or to the
        // player at index 0. When the index equals the new count, the tail was removed and nothing
        // needs retargeting. For example, removing B from [A,B,C,D] makes C follow A.
        for (int j = 0; j < 3; j++)
        {
            //删除
            GameObject cat = cats[j];
            int index = box.IndexOf(cat);
            if (index < 0) continue;
            box.RemoveAt(index);
            Destroy(cat);
            Debug.Log("remove");
            if (box.Count != 0)
            {

                if (index != 0 && index != box.Count)
                {
                    box[index].GetComponent<Followmove>().SetTargetTf(box[index - 1].transform);
                }
                if (index == 0)
                {
                    box[0].GetComponent<Followmove>().SetTargetTf(this.transform);
                }
            }
        }
        Debug.Log("remove complete");
    }


}
