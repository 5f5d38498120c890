/*
 * Loads the scene whose build index is sceneNum when SceneLoad is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneChoose : MonoBehaviour
{
    public int sceneNum;
    public void SceneLoad()
    {
        SceneManager.LoadScene(sceneNum);
    }
}
