using UnityEngine;

public class Test : MonoBehaviour
{
    public int i, j;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        this.transform.localPosition = new Vector3(pos.x * i, pos.y * j, 0);
    }
}
