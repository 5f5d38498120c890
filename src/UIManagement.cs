using UnityEngine;
using UnityEngine.UI;

public class UIManagement : MonoBehaviour
{
    public Text text;
    public Text finalText;
    public static int x;
    public GameObject player;
    public GameObject gameOverWindow;
    public GameObject gameWindow;

    // Start is called before the first frame update
    void Start()
    {
        x = 0;
    }

    // Update is called once per frame
    void Update()
    {
        text.text = string.Format("{0}", x);

        if (player && player.GetComponent<Playercontroller>().gameover)
        {
            Invoke("YouLose", 2f);
        }

        if (x > bestScore)
        {
            bestScore = x;
            PlayerPrefs.SetInt("BestScore", bestScore);
        }
    }

    void YouLose() 
    {
        gameOverWindow.SetActive(true);
        gameWindow.SetActive(false);
        finalText.text = string.Format("最终得分：{0}", x);
    }
    public static int bestScore;
}
