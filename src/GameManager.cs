using UnityEngine;

/// <summary>
/// Sits beside MainMenu, which calls ShowEndMenu when the scene is reloaded after a run.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject endMenu;

    public void ShowEndMenu()
    {
        endMenu.SetActive(true);
    }
}
