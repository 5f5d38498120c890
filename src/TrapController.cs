using UnityEngine;

public class TrapController : MonoBehaviour
{
    //1为红色陷阱 2为绿色陷阱 3为蓝色陷阱
    public int collor;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
