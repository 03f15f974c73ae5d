/*
 * Handles the main menu buttons: one quits the application and two load the single-player or co-op
 * scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMainCamera : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    public void OnCancelButtonClick()
    {
        Application.Quit();
    }

    public void OnSingePlayerButtonClick()
    {
        SceneManager.LoadScene("SinglePlayerScene");
    }

    public void OnCoopModeButtonClick()
    {
        SceneManager.LoadScene("CoopModeScene");
    }
}
