/*
 * Checks the touch controls: the first-run tutorial up to its hand-over to the normal swipe
 * detector, then lane changes, jumps, ducks, double taps, and the swipe angle and distance
 * thresholds. Input comes either from Play's swipe and tap commands or from Touch, which sets one
 * raw touch offset from screen point (500, 500) and steps a frame. Tests that skip the tutorial
 * start from Play.Running, which sets BV to 1; tests that go through the tutorial use Play.New
 * without it.
 */
using UnityEngine;
using Xunit;
using static Play;

public class SwipeTests
{
    [Fact]
    public void Job1_TutorialPlaysToItsHandOver()
    {
        // Without pref BV the tutorial runs, and normal swiping and the coin system stay off until
        // it ends.
        New("frames 1", "click MainMenu.Play", "frames 3");
        var tutorial = Find<FirstTimeSwipeDetector>();
        Assert.False(Find<SwipeDetector>().enabled);
        Assert.False(tutorial.coinSystem.activeSelf);
        Run("wait 1");
        Assert.Equal(-160, tutorial.enviornment.transform.position.z, 10f);
        Assert.True(tutorial.leftArrow.activeSelf);
        // A double tap whose taps drift a pixel, under the swipe threshold, uses a shield.
        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Ended, 0, 1);
        Touch(TouchPhase.Began, 0, 0, 2);
        Touch(TouchPhase.Ended, 0, 1, 2);
        Assert.True(tutorial.shield.activeSelf);
        // Ducking after the lane change lowers the tutorial collider to y -8 in the left lane.
        Run("swipe left", "frames 12", "swipe down");
        Assert.Equal(new Vector3(-22, -8, 0), tutorial.playerCollider.position);
        Run("wait 2.1");
        Assert.Equal(new Vector3(-22, 0, 0), tutorial.transform.position);
        Assert.True(tutorial.rightArrow.activeSelf);
        // Each arrow appears only after the previous move is done, in the order left, right, up,
        // down.
        Run("swipe right", "wait 1.8");
        Assert.True(tutorial.upArrow.activeSelf);
        Run("swipe up", "wait 0.9");
        Assert.True(tutorial.downArrow.activeSelf);
        Run("swipe down", "wait 2");
        Assert.True(tutorial.pickCoinsMsg.activeSelf);
        Assert.False(Find<EnviornmentMovement>().run);
        // Six seconds after the coin message, the tutorial disables itself, turns on SwipeDetector
        // and the coin system, hides its direction colliders and saves BV as 1, so the next start
        // skips it.
        Run("wait 6");
        Assert.False(tutorial.enabled);
        Assert.True(Find<SwipeDetector>().enabled);
        Assert.True(Find<EnviornmentMovement>().run);
        Assert.True(tutorial.coinSystem.activeSelf);
        Assert.False(tutorial.directionColliders.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("BV"));
    }

    [Fact]
    public void TutorialHazardDropsThePlayerAndResetsAfterTwoSeconds()
    {
        // Left at the left arrow, then no swipe at the right one: the fall is in the left lane.
        New("frames 1", "click MainMenu.Play", "wait 1.0", "swipe left", "wait 3.3");
        var tutorial = Find<FirstTimeSwipeDetector>();
        // The fall leaves the player at y -3 and z -10 in the left lane, with its collider off.
        Assert.Equal(new Vector3(-22, -3, -10), tutorial.transform.position);
        Assert.False(tutorial.playerCollider.gameObject.activeSelf);
        Assert.True(tutorial.pAnimator.GetBool("fall"));
        float stopped = tutorial.enviornment.transform.position.z;
        Run("wait 1.7");
        Assert.Equal(stopped, tutorial.enviornment.transform.position.z);
        // By 2.1 s the player is back at the left-lane origin with positionIndex -1, the left
        // lane, and the fall flag cleared.
        Run("wait 0.4");
        Assert.Equal(new Vector3(-22, 0, 0), tutorial.transform.position);
        Assert.Equal(-1, tutorial.positionIndex);
        Assert.False(tutorial.pAnimator.GetBool("fall"));
        // The track rewinds until an "FTF" stop, the collider back on at its checkpoint.
        Run("wait 1.2");
        Assert.True(tutorial.playerCollider.gameObject.activeSelf);
        float z = tutorial.enviornment.transform.position.z;
        Assert.True(z > stopped);
        Run("wait 0.2");
        Assert.True(tutorial.enviornment.transform.position.z < z);
    }

    [Fact]
    public void TutorialSeenHandsOverAtOnce()
    {
        var movement = Running();
        Assert.False(Find<FirstTimeSwipeDetector>().enabled);
        Assert.True(Find<SwipeDetector>().enabled);
        Assert.True(movement.run);
        Assert.True(Find<CoinsSystem>().gameObject.activeSelf);
    }

    [Fact]
    public void Job2_SwipesChangeLanesJumpAndDuck()
    {
        var movement = Running();
        var swipe = Find<SwipeDetector>();
        Run("swipe left", "frames 12");
        Assert.Equal(new Vector3(-22, 0, 0), swipe.transform.position);
        // The camera follows to x -18 for the left lane, keeping y 20 and z -56.
        Assert.Equal(new Vector3(-18, 20, -56), swipe.cameraTransform.position);
        Run("swipe right", "frames 12", "swipe right", "frames 12");
        Assert.Equal(new Vector3(22, 0, 0), swipe.transform.position);
        Run("swipe up");
        // A jump drives both the legacy Animation clip and the animator's j bool.
        Assert.Equal("jumpAnim", swipe.playerAnimator.GetComponent<Animation>().playingClip);
        Assert.True(swipe.pAnimator.GetBool("j"));
        // Ducking mid-jump drops the collider to y -70 at once. It stays there for at least 1.2 s
        // and then rejoins the child player.
        Run("wait 0.3", "swipe down");
        Assert.Equal(new Vector3(22, -70, 0), swipe.playerCollider.position);
        Run("wait 0.9");
        Assert.Equal(-70, swipe.playerCollider.position.y);
        Run("wait 0.2");
        Assert.Equal(swipe.childPlayer.transform.position, swipe.playerCollider.position);
    }

    [Fact]
    public void SkatingJumpsAfterAShieldIsUsed()
    {
        Running("pref totalShields 1");
        var swipe = Find<SwipeDetector>();
        // 0.3 s after the double tap spends the shield, a jump plays skatjumpAnim instead of
        // jumpAnim.
        Run("tap 2", "wait 0.3", "swipe up");
        Assert.Equal("skatjumpAnim", swipe.playerAnimator.GetComponent<Animation>().playingClip);
    }

    /// <summary>
    /// Sets a single touch at (500+x, 500+y) and runs one frame, so a Began and its Ended arrive on
    /// separate frames; taps sets tapCount for double taps.
    /// </summary>
    static void Touch(TouchPhase phase, float x, float y, int taps = 1)
    {
        Input.SetTouches(new Touch { position = new Vector2(500 + x, 500 + y), phase = phase, tapCount = taps });
        Engine.Frame();
    }

    [Theory]
    [InlineData(-100, 60, -22)]   // past 0.75 of a half turn: left
    [InlineData(-20, 100, 0)]     // 0.25 to 0.75: a jump, no lane change
    [InlineData(100, -20, 22)]    // near 0 with x positive: right
    [InlineData(3, 0, 22)]        // a release past 2 px counts
    [InlineData(2, 0, 0)]         // 2 px does not
    public void SwipeAngleBandsAndReleaseThreshold(float x, float y, float lane)
    {
        // The swipe is the Ended position minus the Began one. The 12 frames let the lane move
        // finish before x is read, so (3,0) ends at 22 while (2,0) stays at 0.
        Running();
        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Ended, x, y);
        Run("frames 12");
        Assert.Equal(lane, Find<SwipeDetector>().transform.position.x);
    }

    [Fact]
    public void MoveActsEarlyOnlyPastFourPixelsRightOrUp()
    {
        Running();
        var swipe = Find<SwipeDetector>();
        Touch(TouchPhase.Began, 0, 0);
        // A Moved touch acts before release once x passes 4 px: (4,1) does nothing and (5,1) moves
        // right. The later long Moved and Ended add no second move.
        Touch(TouchPhase.Moved, 4, 1);
        Assert.Equal(0, swipe.positionIndex);
        Touch(TouchPhase.Moved, 5, 1);
        Assert.Equal(1, swipe.positionIndex);
        Touch(TouchPhase.Moved, 60, 1);
        Touch(TouchPhase.Ended, 60, 1);
        Assert.Equal(1, swipe.positionIndex);
    }

    [Fact]
    public void LaneEndsHoldThePlayer()
    {
        Running();
        var swipe = Find<SwipeDetector>();
        // A second left at the left lane and a third right at the right lane are ignored, so
        // positionIndex stays within -1 to 1.
        Run("swipe left", "frames 12", "swipe left", "frames 12");
        Assert.Equal(-1, swipe.positionIndex);
        Assert.Equal(-22, swipe.transform.position.x);
        Run("swipe right", "frames 12", "swipe right", "frames 12", "swipe right", "frames 12");
        Assert.Equal(1, swipe.positionIndex);
        Assert.Equal(22, swipe.transform.position.x);
    }

    [Fact]
    public void DoubleTapUsesASavedShield()
    {
        var movement = Running("pref totalShields 2");
        var swipe = Find<SwipeDetector>();
        // Two 1 px taps, the second with tapCount 2, stay under the swipe threshold and form a
        // double tap that spends one of the two saved shields.
        Touch(TouchPhase.Began, 0, 0);
        Touch(TouchPhase.Ended, 0, 1);
        Touch(TouchPhase.Began, 0, 0, 2);
        Touch(TouchPhase.Ended, 0, 1, 2);
        Assert.True(movement.shieldBool);
        Assert.True(swipe.shield.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("totalShields"));
        Assert.False(swipe.doubleTapBool);
        // A further double tap two frames later spends nothing while doubleTapBool is false.
        Run("frames 2", "tap 2");
        Assert.Equal(1, PlayerPrefs.GetInt("totalShields"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(3, true)]
    public void DoubleTapWithoutShieldOrWhilePausedStopsTime(int shields, bool paused)
    {
        Running("pref totalShields " + shields);
        // With no shields, or while pauseTimeBool is set even with 3 shields, a double tap stops
        // time and shows ZS_leftPanel instead of raising a shield, and the saved count is
        // unchanged.
        Find<UIManager>().pauseTimeBool = paused;
        Run("tap 2");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<SwipeDetector>().ZS_leftPanel.activeSelf);
        Assert.False(Find<EnviornmentMovement>().shieldBool);
        Assert.Equal(shields, PlayerPrefs.GetInt("totalShields"));
    }
}
