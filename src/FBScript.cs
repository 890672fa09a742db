using UnityEngine;

/// <summary>
/// Kept on the main menu object; MainMenu fetches it, and nothing of it is called yet.
/// </summary>
public class FBScript : MonoBehaviour
{

}
