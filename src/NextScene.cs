using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : MonoBehaviour
{
    // load the next scene
    public void nextSceneId(int id)
    {
        SceneManager.LoadScene(id, LoadSceneMode.Single);
    }

    // activate or deactivate the game object
    public void setGm(GameObject gm)
    {
        gm.SetActive(!gm.activeSelf);
    }
}
