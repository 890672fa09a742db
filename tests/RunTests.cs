/*
 * Drives whole runs after the tutorial through Play's command helpers and checks track scrolling
 * and section recycling, speed, coin and power-up pickup, shields, crashes, continuing by ad, pack
 * pooling, power-up placement and the bull. Each test starts from Play.Running or Play.New, which
 * reset the engine and load the scene again. Time is advanced by the "wait" and "frames" commands,
 * or by FramesUntil when a state must be caught on the frame it changes. Tests that measure over
 * long stretches call ClearHazards first so that a crash cannot end the run partway through.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RunTests
{
    /// <summary>
    /// Steps one frame at a time until done holds, giving up after seconds*60 frames, and then
    /// asserts done; 0.2 s allows 12 frames. Stepping singly catches a state that lasts only a
    /// frame or two, where a single check after a wait would miss it.
    /// </summary>
    static void FramesUntil(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    [Fact]
    public void Job3_TrackScrollsScoresAndRecyclesSections()
    {
        var movement = Running();
        // Hazards are hidden so the long waits below cannot end in a crash.
        ClearHazards();
        Run("wait 1");
        Assert.Equal(-160, movement.enviornment.position.z, 8f);
        Assert.InRange(movement.score, 25, 30);
        var sections = movement.enviornments;
        // At 7.4 s section 1 is still inactive; within the next 0.2 s it is switched on and placed
        // between z -12 and 0, while section 3 stays off.
        Run("wait 6.4");
        Assert.False(sections[1].activeSelf);
        FramesUntil(() => sections[1].activeSelf, 0.2f);
        Assert.InRange(sections[1].transform.position.z, -12, 0);
        Assert.False(sections[3].activeSelf);
        // currentEnvNum is still 0 when section 1 is enabled and moves to 1 within the next
        // second, so the index changes after its section has been placed.
        Assert.Equal(0, EnviornmentMovement.currentEnvNum);
        Run("wait 1");
        Assert.Equal(1, EnviornmentMovement.currentEnvNum);
        // After section 3 the index reads -1 before returning to 0. At -1, section 0 has been
        // enabled again and placed near the player, and section 2 has been switched off.
        FramesUntil(() => EnviornmentMovement.currentEnvNum == 3, 20);
        FramesUntil(() => EnviornmentMovement.currentEnvNum == -1, 10);
        Assert.True(sections[0].activeSelf);
        Assert.False(sections[2].activeSelf);
        Assert.InRange(sections[0].transform.position.z, -12, 0);
        FramesUntil(() => EnviornmentMovement.currentEnvNum == 0, 2);
        Assert.Equal(180, EnviornmentMovement.speed);
    }

    [Fact]
    public void SpeedRisesByFiveUpTo305()
    {
        var movement = Running();
        ClearHazards();
        // Setting the speed near the cap lets a single increase show both the step of 5 and the
        // ceiling of 305.
        EnviornmentMovement.speed = 300;
        Run("wait 6");
        Assert.Equal(305, EnviornmentMovement.speed);
        Assert.Equal(-305, movement.moveDirection.z);
        // Four more seconds carry the track beyond one section length plus 900, yet the speed
        // still reads 305.
        Run("wait 4");
        Assert.True(movement.enviornment.position.z < -(Scene.SectionLength + 900));
        Assert.Equal(305, EnviornmentMovement.speed);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 6)]
    public void Job4_CoinsCountOneOrTwoWithDoubleCoins(int doubleCoins, int coins)
    {
        // The test name and data show each coin counting twice when DCIAP is 1. The three coins
        // met in the left lane within two seconds then read 6 instead of 3.
        var movement = Running("pref DCIAP " + doubleCoins);
        Run("swipe left", "wait 2");
        Assert.Equal(coins, movement.coinsNum);
        Assert.Equal(coins.ToString(), movement.coinsText.text);
    }

    [Fact]
    public void Job4_PowerUpsAreTakenAndSaved()
    {
        // The prefs start one below the values asserted later, so each rise by one proves a pickup
        // was both counted and saved: shields go from 2 to 3, life jackets from 4 to 5.
        var movement = Running("pref magnetTime 6.0", "pref doubleScoreTime 6.0", "pref totalShields 2", "pref lifeJackets 4");
        Run("swipe right", "wait 2.8");
        Assert.Equal(3, PlayerPrefs.GetInt("totalShields"));
        Assert.Equal(3, Find<SwipeDetector>().shieldIndex);
        Assert.Equal(5, PlayerPrefs.GetInt("lifeJackets"));
        Assert.Equal(5, movement.uiManager.lifeJacketIndex);
        Assert.True(EnviornmentMovement.magnetBool);
        Assert.True(movement.magnetCollection.activeSelf);
        Assert.True(movement.doubleScoreCollection.activeSelf);
        Assert.True(movement.scoreMultiplier.activeSelf);
        // The magnet came first and took the first slot; double score the second.
        Assert.Equal(movement.ist_powerUpPos.transform.position, movement.magnetCollection.transform.position);
        Assert.Equal(movement.sec_powerUpPos.transform.position, movement.doubleScoreCollection.transform.position);
    }

    [Fact]
    public void MagnetAndDoubleScoreDrainThenEnd()
    {
        var movement = Running("pref magnetTime 6.0", "pref doubleScoreTime 6.0");
        // SubTriggers is switched off so it places no further power-up that could be taken while
        // the timers are measured.
        Find<SubTriggers>().gameObject.SetActive(false);
        Run("swipe right", "wait 2.8");
        Run("wait 2.1");
        // At this point the magnet fill has fallen by between four and six steps of 0.066. The
        // range allows for frame timing.
        Assert.InRange(movement.magnetFill.fillAmount, 1 - 6 * 0.066f, 1 - 4 * 0.066f);
        FramesUntil(() => !EnviornmentMovement.magnetBool, 5);
        Assert.False(movement.magnetCollection.activeSelf);
        Assert.Equal(0, movement.magnetFill.fillAmount);
        // powerUpStartScore is the score when double score began.
        int started = Get<int>(movement, "powerUpStartScore");
        int before = 0;
        // The lambda records the score on every frame while doubleScoreBool holds, so before ends
        // as the score on the last frame before double score stopped.
        FramesUntil(() =>
        {
            if (!Get<bool>(movement, "doubleScoreBool")) return true;
            before = movement.score;
            return false;
        }, 2);
        // On ending, doubleScore holds the points gained while it was active, and these are added
        // once more. For example, started 100 and before 160 give doubleScore 60 and a score of
        // 220 to 225; the 5 covers points earned on the final frames.
        Assert.Equal(before - started, Get<int>(movement, "doubleScore"));
        Assert.InRange(movement.score, 2 * before - started, 2 * before - started + 5);
        Assert.False(movement.scoreMultiplier.activeSelf);
    }

    [Fact]
    public void ShieldLastsThirtySecondsDrainingEveryTwo()
    {
        var movement = Running("pref totalShields 1");
        ClearHazards();
        // tap 2 is a double tap, which spends the one saved shield. After 4.1 s the fill has
        // dropped two steps, to 1 - 0.132 = 0.868, so it loses one step every two seconds.
        Run("tap 2", "wait 4.1");
        Assert.Equal(1 - 2 * 0.066f, movement.shieldFill.fillAmount, 3);
        // At 29.4 s the shield is still up. Within three more seconds it drops, the fill resets to
        // 1 and shieldBool clears.
        Run("wait 25.3");
        Assert.True(movement.shield.activeSelf);
        FramesUntil(() => !movement.shield.activeSelf, 3);
        Assert.Equal(1, movement.shieldFill.fillAmount);
        Assert.False(movement.shieldBool);
        // Double taps stay blocked until about a second after the shield ends.
        Assert.False(movement.swipeDetector.doubleTapBool);
        Run("wait 1.1");
        Assert.True(movement.swipeDetector.doubleTapBool);
    }

    [Fact]
    public void Job5_CrashStopsTheRunAndFillsTheScoreboard()
    {
        // The prefs seed totals so the scoreboard can be checked as sums: 100 saved coins plus the
        // 3 from this run give 103.
        var movement = Running("pref totalCoins 100", "pref lifeJackets 2", "pref maxScore 500");
        // Hazards are left in place, so this route collects 3 coins and then crashes before the
        // 3.9 s mark.
        Run("swipe left", "wait 1.5", "swipe right", "wait 2.4");
        var swipe = Find<SwipeDetector>();
        Assert.True(swipe.gameOver);
        Assert.False(movement.run);
        Assert.False(swipe.enabled);
        Assert.Equal(-3, movement.transform.position.y);
        Assert.True(movement.colliders.transform.position.y > 150);
        int score = PlayerPrefs.GetInt("currentScore");
        Assert.InRange(score, 80, 100);
        Assert.Equal(score.ToString(), movement.ScoreTextPanel.text);
        Assert.Equal("3", movement.currentCoinsText.text);
        Assert.Equal("103", movement.totalCoinsText.text);
        Assert.Equal(103, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("gamePlayCoins"));
        Assert.Equal("500", movement.maxScoreTextPanel.text);
        Assert.Equal("2", movement.lifeJacketText.text);
        Assert.Equal("1", movement.requiredLifeJacketsText.text);
        Assert.False(movement.powerUps.activeSelf);
        // The life jacket panel appears between 1.5 and 1.8 s after the checks above, so it is
        // shown on a delay after the crash.
        Run("wait 1.5");
        Assert.False(movement.lifeJacketPanel.activeSelf);
        Run("wait 0.3");
        Assert.True(movement.lifeJacketPanel.activeSelf);
    }

    [Fact]
    public void ShieldTakesTheHazardAndIsSpent()
    {
        var movement = Running("pref totalShields 1");
        // Without ClearHazards, the hazard reached around 3.85 s is met while shielded. The run
        // goes on, the shield and its UI are spent, and the magic effect shows.
        Run("tap 2", "wait 3.85");
        Assert.True(movement.run);
        Assert.False(movement.shield.activeSelf);
        Assert.False(movement.shield_UI.activeSelf);
        Assert.True(movement.magicEffect.activeSelf);
        // GetComponentsInChildren without true skips inactive objects, so this confirms that no
        // active H-tagged collider is left directly under section 0. Nested hazards are not
        // checked.
        Assert.DoesNotContain(movement.enviornments[0].GetComponentsInChildren<BoxCollider>(), c => c.tag == "H" && c.transform.parent == movement.enviornments[0].transform);
        // shieldBool stays on for about a second after the hit, then clears. The saved count,
        // which started at 1, is now 0.
        Run("wait 1.1");
        Assert.False(movement.shieldBool);
        Assert.Equal(0, PlayerPrefs.GetInt("totalShields"));
    }

    [Fact]
    public void Job6_FinishedAdContinuesTheRun()
    {
        var movement = Running();
        // By 6 s the run has crashed, because hazards were left in. The ad result is chosen before
        // the rewarded-ad button is pressed.
        Run("wait 6", "ad finished", "click RewardedVideo.ShowRewardedAd");
        Assert.Equal(1, Time.timeScale);
        Assert.False(movement.lifeJacketPanel.activeSelf);
        Assert.True(movement.run);
        Assert.False(movement.swipeDetector.gameOver);
        Assert.True(movement.swipeDetector.enabled);
        Assert.False(movement.swipeDetector.pAnimator.GetBool("fall"));
        Assert.Equal(Vector3.zero, movement.transform.position);
        Assert.Equal(Vector3.zero, movement.colliders.transform.position);
        Assert.True(movement.powerUps.activeSelf);
        // The crash left the shield on to take the hazard still touching the player, for a second.
        Run("frames 2");
        Assert.True(movement.shieldBool);
        Assert.True(movement.swipeDetector.enabled);
        float z = movement.enviornment.position.z;
        int score = movement.score;
        // A further 1.1 s clears the shield, and the track has moved over 150 units while the
        // score keeps rising, so the run has truly resumed.
        Run("wait 1.1");
        Assert.False(movement.shieldBool);
        Assert.True(movement.enviornment.position.z < z - 150);
        Assert.True(movement.score > score);
    }

    [Theory]
    [InlineData("skipped")]
    [InlineData("failed")]
    public void Job6_SkippedOrFailedAdReloadsToTheRetryPanel(string viewer)
    {
        Running();
        // One frame lets the reload take effect before the menus are read.
        Run("wait 6", "ad " + viewer, "click RewardedVideo.ShowRewardedAd", "frames 1");
        Assert.True(Find<MainMenu>().mainMenu.activeSelf);
        Assert.False(Find<MainMenu>().gamePlay.activeSelf);
        Assert.True(Find<MainMenu>().retryPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("retry"));
    }

    [Fact]
    public void Job7_PacksArePlacedThenReturnedToThePools()
    {
        // New is used instead of Running so the pools can be altered before Play is pressed. The
        // first child of every set-1 coin pack and of fixedCoins[0] is switched off first.
        New("pref BV 1", "frames 1");
        var coins = Find<CoinsSystem>();
        var handler = coins.Coins_n_Hurdle_Handler;
        foreach (var pack in handler.coinsPack_1_M.Concat(handler.coinsPack_1_S)) pack.GetChild(0).gameObject.SetActive(false);
        handler.fixedCoins[0].GetChild(0).gameObject.SetActive(false);
        // Pressing Play switches the fixed coin back on at once.
        Run("click MainMenu.Play");
        Assert.True(handler.fixedCoins[0].GetChild(0).gameObject.activeSelf);
        // Each side-row point is its respawn point offset by rowMargin, to the left or to the
        // right.
        Assert.Equal(handler.respawnPos[3].position - coins.rowMargin, handler.left_Row[3]);
        Assert.Equal(handler.respawnPos[3].position + coins.rowMargin, handler.right_Row[3]);
        // After 0.15 s, two coin packs and two hurdle packs are in use, all from set 1 while set 2
        // stays inactive. Two set-1 coin packs remain pooled, so the pools held 4, which matches
        // the later count.
        Run("wait 0.15");
        var used = coins.usedCoinsPack_Middle.Concat(coins.usedCoinsPack_Side).ToList();
        var hurdles = coins.usedHurdlesPack_Middle.Concat(coins.usedHurdlesPack_Side).ToList();
        Assert.Equal(2, used.Count);
        Assert.Equal(2, hurdles.Count);
        Assert.True(coins.coins_hurdlePack1.activeSelf);
        Assert.False(coins.coins_hurdlePack2.activeSelf);
        Assert.Equal(2, handler.coinsPack_1_M.Count + handler.coinsPack_1_S.Count);
        // Each step of four points takes a coin pack to its first point and a hurdle pack to the
        // next; the side rows were computed on enable, 0.1 s (16 units of track) before.
        foreach (var (packs, first) in new[] { (used, 0), (hurdles, 1) })
        {
            // z is sorted but packs is not. Each pack's lane is checked by its own x, while the
            // i-th lowest z is matched to respawn point first+4i: coin packs to points 0 and 4,
            // hurdle packs to 1 and 5, each up to 16 units beyond.
            var z = packs.Select(p => p.position.z).OrderBy(v => v).ToArray();
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains(packs[i].position.x, new[] { -22f, 0f, 22f });
                Assert.InRange(z[i] - handler.respawnPos[first + 4 * i].position.z, -0.1f, 16.1f);
            }
        }
        // Every child of the used coin packs is active again, including those switched off at the
        // start, so placing a pack restores its coins.
        Assert.All(used.SelectMany(p => p.Cast<Transform>()), c => Assert.True(c.gameObject.activeSelf));
        // By 0.6 s all coin packs are back in their pools (4) while two hurdle packs are still
        // out; by 0.85 s all 4 hurdle packs have returned.
        Run("wait 0.45");
        Assert.Empty(coins.usedCoinsPack_Middle.Concat(coins.usedCoinsPack_Side));
        Assert.Equal(4, handler.coinsPack_1_M.Count + handler.coinsPack_1_S.Count);
        Assert.Equal(2, handler.hurdlePack_1_M.Count + handler.hurdlePack_1_S.Count);
        Run("wait 0.25");
        Assert.Equal(4, handler.hurdlePack_1_M.Count + handler.hurdlePack_1_S.Count);
    }

    [Fact]
    public void PacksComeFromTheSecondSetOnSectionsOneAndThree()
    {
        Running();
        var coins = Find<CoinsSystem>();
        var handler = coins.Coins_n_Hurdle_Handler;
        Run("wait 1");
        // Setting currentEnvNum to 1 and toggling CoinsSystem off and on makes it place packs as
        // it does for section 1. Those packs are drawn from set 2, while set 1 stays full at 4.
        EnviornmentMovement.currentEnvNum = 1;
        coins.gameObject.SetActive(false);
        coins.gameObject.SetActive(true);
        Run("wait 0.1");
        Assert.True(coins.coins_hurdlePack2.activeSelf);
        Assert.Equal(2, handler.coinsPack_2_M.Count + handler.coinsPack_2_S.Count);
        Assert.Equal(4, handler.coinsPack_1_M.Count + handler.coinsPack_1_S.Count);
        // Within 0.7 s the set-2 packs are back in their pools.
        Run("wait 0.7");
        Assert.Equal(4, handler.coinsPack_2_M.Count + handler.coinsPack_2_S.Count);
    }

    [Fact]
    public void Job8_PowerUpMovedToALane450Ahead()
    {
        Running();
        var sub = Find<SubTriggers>();
        Run("wait 0.7");
        // Exactly one of the two power-up objects is placed: in one of the three lanes, at y -10,
        // with z from 500 to 550.
        var placed = new[] { sub.object1, sub.object2 }.Single(o => o.activeSelf);
        Assert.Contains(placed.transform.position.x, new[] { -22f, 0f, 22f });
        Assert.Equal(-10, placed.transform.position.y);
        Assert.InRange(placed.transform.position.z, 500, 550);
        // Entered again within a second: ignored; after it: placed again.
        placed.SetActive(false);
        // Moving the trigger to z 8 makes the player enter it again without waiting for the track
        // to bring it round.
        sub.transform.position = new Vector3(0, 0, 8);
        Run("frames 3");
        Assert.False(sub.object1.activeSelf || sub.object2.activeSelf);
        Run("wait 1");
        sub.transform.position = new Vector3(0, 0, 8);
        Run("frames 3");
        Assert.True(sub.object1.activeSelf || sub.object2.activeSelf);
    }

    [Fact]
    public void Job9_BullRunsToThePlayerAndSweeperKeepsHazards()
    {
        Running();
        var bull = Find<MoveForward>();
        var animator = bull.GetComponentInChildren<Animator>();
        var packs = Find<CoinsSystem>();
        // Only the pack hazards are hidden, so the track's own hazards remain for the sweeper to
        // find.
        ClearHazards(packs.coins_hurdlePack1, packs.coins_hurdlePack2);
        Run("swipe left", "wait 4.5", "swipe right");
        var sweeper = Find<HurdleDestructor>();
        // After the left-lane run and the swipe right, the sweeper holds exactly one hazard, which
        // is inactive and tagged H.
        var hazard = Assert.Single(sweeper.frontHurdles);
        Assert.False(hazard.activeSelf);
        Assert.Equal("H", hazard.tag);
        // The bull is still idle at 6.8 s. Within 0.5 s it starts, setting animator bool a and
        // playing its sound.
        Run("wait 2.3");
        Assert.False(bull.run);
        FramesUntil(() => bull.run, 0.5f);
        Assert.True(animator.GetBool("a"));
        Assert.True(bull.GetComponent<AudioSource>().isPlaying);
        float z = bull.transform.position.z;
        // 0.2 s later it has stopped: a is cleared and its z no longer changes.
        Run("wait 0.2");
        Assert.False(animator.GetBool("a"));
        Assert.Equal(z, bull.transform.position.z);
        // Re-enabling the bull returns it to local z 300, and the next frame moves it toward
        // smaller z again.
        bull.gameObject.SetActive(false);
        bull.gameObject.SetActive(true);
        Assert.Equal(new Vector3(0, 0, 300), bull.transform.localPosition);
        Run("frames 1");
        Assert.True(bull.transform.localPosition.z < 300);
    }
}
