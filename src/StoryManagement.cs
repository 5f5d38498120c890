/*
 * Holds the cat and monster prefabs and picks random spawn points for them. It keeps retrying a
 * point until no same-layer collider lies within 5 units and the physics ray does not hit layer
 * 11. Show writes text to this object's own Text component. StopAttack raises needStopAttack,
 * which monsterAIBlue's firing loop checks before each cycle.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoryManagement: MonoBehaviour
{
    //剧情控制器,用时间作为参数来生成剧情，不适用与战斗剧情，同时为了防止剧情被复写，则当对话框仍然有文本时，不能执行下一超文本
    public GameObject[] cat = new GameObject[3];
    public GameObject[] monster = new GameObject[3];
    /// <summary>
    /// When true, the makeBullet loop in monsterAIBlue ends at its next check.
    /// </summary>
    public bool needStopAttack;
    //玩家的位置
    public GameObject player;

    //小猫咪的生成位置
    public Vector3 smallcatPositon;
    //怪物的随机生成位置
    public Vector3 monsterPosition;


    public Text subtitle;
    //0为怪物出现11235为平民的呼救 声音，2为平民得救3为怪物死亡，题目为由平民加入所带来的安宁
    public AudioClip[] audioClips;
    public AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 生成猫的方法
    /// </summary>
    private void CatCreator(int catType)
    {
        // The point is within ±10 of the player on x and z, at a fixed height. The ray starts 20
        // units below the point and points up with length 20, so it tests what lies between that
        // start and the point.
        smallcatPositon = new Vector3(Random.Range(10f,-10f)+player.transform.position.x, 1.50457f, Random.Range(10f, -10f) + player.transform.position.z);
        Ray ray = new Ray(smallcatPositon + 20.0f * Vector3.down, Vector3.up);
        RaycastHit hitinfo;
        Collider[] allSmallCat = Physics.OverlapSphere(smallcatPositon, 5, LayerMask.GetMask("smallcat"));
        Physics.Raycast(ray, out hitinfo, 20);

        while(allSmallCat.Length != 0 || hitinfo.collider.gameObject.layer == 11)//地自带的mask
        {
            smallcatPositon = new Vector3(Random.Range(10f, -10f) + player.transform.position.x, 1.50457f, Random.Range(10f, -10f) + player.transform.position.z);
            ray = new Ray(smallcatPositon + 20.0f * Vector3.down, Vector3.up);
            Physics.Raycast(ray, out hitinfo, 20);
            allSmallCat = Physics.OverlapSphere(smallcatPositon, 5, LayerMask.GetMask("smallcat"));
        }
        Debug.Log(allSmallCat.Length);
        Instantiate(cat[catType], smallcatPositon, Quaternion.identity );
    }
    
    //显示剧情文本
    private void Show(string str)
    {
        // The object is activated before the text is set, so the text becomes visible.
        gameObject.SetActive(true);
        gameObject.GetComponent<Text>().text = str;
    }

        private void MonsterCreator(int monsterType)//0为黄色怪物，1为蓝色怪物，2为黄色怪物
    {
        // The point is chosen inside a fixed box, x from -43 to 48 and z from -33 to 50, at height
        // 20. The ray goes 30 units down, and the overlap test is centered 20 units lower, at
        // ground height 0.
        monsterPosition = new Vector3(Random.Range(48f,-43f),20f, Random.Range(50f, -33f));
        Ray ray = new Ray(monsterPosition, Vector3.down);
        RaycastHit hitinfo;
        Collider[] allMonster = Physics.OverlapSphere(monsterPosition+ 20.0f * Vector3.down, 5, LayerMask.GetMask("Monster"));
        Physics.Raycast(ray, out hitinfo, 30);

        while (hitinfo.collider.gameObject.layer == 11 || allMonster.Length != 0)
        {
            monsterPosition = new Vector3(Random.Range(48f, -43f), 20f, Random.Range(50f, -33f));
            ray = new Ray(monsterPosition, Vector3.down);
            Physics.Raycast(ray, out hitinfo, 30);
            allMonster = Physics.OverlapSphere(monsterPosition + 20.0f * Vector3.down, 5, LayerMask.GetMask("Monster"));
        }
        Instantiate(monster[monsterType], monsterPosition, Quaternion.identity );
    }

    private void StopAttack()
    {
        needStopAttack = true;
    }
}
