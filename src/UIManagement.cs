/*
 * Shows the static score, which Playercontroller adds to directly and Start resets to 0. Once the
 * player's gameover flag is set, it calls YouLose after 2 s to swap the windows. Each new high
 * score is copied into bestScore and saved to PlayerPrefs under "BestScore".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagement : MonoBehaviour
{
    public Text text;
    public Text finalText;
    public static int score;
    public GameObject player;
    public GameObject gameOverWindow;
    public GameObject gameWindow;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
    }

    // Update is called once per frame
    void Update()
    {
        text.text = string.Format("{0}", score);

        // Unity's object truth test skips a missing or destroyed player.
        if (player && player.GetComponent<Playercontroller>().gameover)
        {
            Invoke("YouLose", 2f);
        }

        if (score > bestScore)
        {
            bestScore = score;
            PlayerPrefs.SetInt("BestScore", bestScore);
        }
    }

    void YouLose() 
    {
        gameOverWindow.SetActive(true);
        gameWindow.SetActive(false);
        finalText.text = string.Format("最终得分：{0}", score);
    }
    public static int bestScore;
}
