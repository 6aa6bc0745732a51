/*
 * Start-menu button handlers: one loads the "Room" scene, the other quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public void OnStartClick()
    {
        SceneManager.LoadScene("Room");
    }

    public void OnQuitClick() 
    { 
        Application.Quit();
    }
}
