using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Play Games sign-in for GameSettings. GameSettings reads the result from
/// PlayGamesPlatform.Instance.localUser once the sign-in has finished.
/// </summary>
public class MainMenuEvents : MonoBehaviour
{
    public void SignIn()
    {
        PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(SignInStatus status)
    {
        if (status == SignInStatus.Success)
        {
            Debug.Log("Play Games sign-in succeeded");
        }
        else
        {
            Debug.Log("Play Games sign-in failed: " + status);
        }
    }
}
