using UnityEngine;

/// <summary>
/// Holds the life-jacket counts shown on the crash panel and puts the player back on the track
/// after a fall, from the tutorial's reset or a finished rewarded ad.
/// </summary>
public class UIManager : MonoBehaviour
{
    public EnviornmentMovement enviornmentMovement;
    public int requiredLifeJackets;
    public int lifeJacketIndex;
    // While set, a double tap pauses instead of using a shield.
    public bool pauseTimeBool;

    /// <summary>
    /// The ad stopped time, so it is resumed first. In the tutorial the player keeps its lane, as
    /// FirstTimeSwipeDetector keeps its index, and MB restarts the scrolling itself. After a run's
    /// crash the player is back in the centre lane and the run resumes here; the shield left on by
    /// the crash takes the hazard still touching the player and ends one second later through RSSE.
    /// </summary>
    public void PlayerResetPos()
    {
        Time.timeScale = 1;
        enviornmentMovement.lifeJacketPanel.SetActive(false);
        enviornmentMovement.transform.position = new Vector3(enviornmentMovement.GetComponent<FirstTimeSwipeDetector>().enabled ? enviornmentMovement.transform.position.x : 0, 0, 0);

        if (!enviornmentMovement.GetComponent<FirstTimeSwipeDetector>().enabled)
        {
            enviornmentMovement.swipeDetector.gameOver = false;
            enviornmentMovement.swipeDetector.pAnimator.SetBool("fall", false);
            enviornmentMovement.colliders.transform.position = new Vector3(0, 0, 0);
            enviornmentMovement.powerUps.SetActive(true);
            enviornmentMovement.swipeDetector.enabled = true;
            enviornmentMovement.run = true;
            enviornmentMovement.StartCoroutine(enviornmentMovement.ScoreDelay());
            enviornmentMovement.Invoke("RSSE", 1);
        }
    }
}
