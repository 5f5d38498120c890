using UnityEngine;

public class bulletAI : MonoBehaviour
{
    public Rigidbody rb;

    public Transform TargetTF;

    public float speed = 20.0f;

    private Vector3 moveDir;
    private Vector3 TargetPosition;//初始化时即判定方向
    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        Vector3 pos = transform.localPosition;
        pos.y = TargetTF.position.y;
        transform.localPosition = pos;
        TargetPosition = TargetTF.position;
        moveDir = TargetPosition - this.gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameObject.FindGameObjectWithTag("Player")!=null)
        rb.MovePosition(transform.position + moveDir.normalized * speed * Time.deltaTime);
    }


}
