/*
 * Plays the example's scenes the way a player would, through Launcher, Player and StandIn. Each
 * test then checks what the screen shows, the saved PlayerPrefs and the events in MTHelper.Sent.
 * Screen reads the UI as label: value text, so most checks are substring matches. PlayFrame and
 * DiveTo form a small autopilot: each frame it predicts where a tap would land the ball and taps
 * only when that spot is on a disc, otherwise it steps one frame. PlayUntil drives the autopilot
 * until a condition holds. Saved dates are moved a day back to simulate launching on the next day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Launcher;

// Jobs G1, G4-G12, G14, G17-G20 played through the example's launch and play scenes with a player's input.
public class GameJobTests
{
    /// <summary>
    /// Screen lines read as label: value, and the asserts below search them as substrings.
    /// </summary>
    static string Screen() => Player.Describe();
    static GameObject Sphere => GameObject.Find("Sphere");
    static StateBase State => GameObject.Find("GameState").GetComponentInChildren<StateBase>();
    // The discs in play (not the start disc, nor the pool's templates parked at x = -9000).
    static CubeScript[] Discs => StandIn.AllLive<CubeScript>().Where(c => c.gameObject.activeInHierarchy && c.isAutoDelete && c.transform.position.x > -1000).ToArray();
    /// <summary>
    /// This is the expected target line, built from the current level's target height in metres.
    /// </summary>
    static string Target => "Label_Pass_Height: " + TargetScript.GetGameTargetHeight() + "m";

    /// <summary>
    /// Any text returned by Player.Run fails the test, so a click that cannot be done reports why.
    /// </summary>
    static void Click(string name) => Assert.Null(Player.Run("click " + name));

    // What a player does while the ball is in the air: taps when the ball would dive onto a disc below it (the highest
    // such, higher than the last one aimed at while the ball rises), waiting while it can for a landing on the disc's
    // middle (within 1 unit of its centre); otherwise lets the frame pass. After a fall it restarts.
    static float sAimedY;
    static void PlayFrame()
    {
        // This is checked before any physics, so a finished round gets no taps.
        if (Player.ScreenPointOf("@1011") != null)
        {
            Click("ResetEvent");
            return;
        }
        Vector3 p = Sphere.transform.position;
        Vector3 v = Sphere.GetComponent<SphereMove>().velocity;
        CubeScript disc = null;
        float miss = 0;
        if (p.z < -1f)
            foreach (CubeScript c in StandIn.AllLive<CubeScript>().OrderByDescending(c => c.transform.position.y))
            {
                Vector3 d = c.transform.position;
                // Skips discs that are hidden or have no collider, or lie less than 1.2 or more
                // than 14 units below the ball. While the ball rises it also skips discs less than
                // 2 units above the last one aimed at.
                if (!c.gameObject.activeInHierarchy || !c.GetComponent<Collider>().enabled || p.y - d.y < 1.2f || p.y - d.y > 14f
                    || (v.y > 0 && d.y <= sAimedY + 2f)) continue;
                // miss is the predicted landing x minus the disc's x. A positive value means the
                // ball would land past the centre.
                miss = DiveTo(p, v, d.y) - d.x;
                // A disc within 4.6 units is taken even if the landing is not yet on its middle;
                // the next check decides whether to wait.
                if (Mathf.Abs(miss) < 4.6f) { disc = c; break; }
            }
        // Waits if nothing is in reach, if the landing would overshoot by more than 3.5, or if it
        // would fall more than 0.3 short with over 2 units still to drop. For example, miss = -1
        // with 5 units to fall waits a frame, while miss = -1 with 1.5 units left taps.
        if (disc == null || miss > 3.5f || (miss < -0.3f && p.y - disc.transform.position.y > 2f)) { StandIn.Frame(); return; }
        // The disc is remembered so that, while the ball rises, the next aim has to be higher.
        sAimedY = disc.transform.position.y;
        Player.Tap(Player.Centre);
    }

    // Where the ball would touch a disc at discY if the screen were tapped now (the tap acts on its second frame).
    static float DiveTo(Vector3 p, Vector3 v, float discY)
    {
        GameManagers gm = GameManagers.instance;
        const float dt = 1 / 60f;
        // Steps at 60 Hz until the ball is within 1 unit above the disc height, or 120 frames (2
        // s) pass. The x reached at that point is the landing estimate.
        for (int frame = 0; p.y - discY > 1f && frame < 120; frame++)
        {
            // Frames 0 and 1 keep the current vertical speed; from frame 2 it is replaced by the
            // manager's V0.
            if (frame == 2) v.y = gm.V0;
            // velocityDrag is added every frame as an acceleration on the vertical speed.
            v.y += dt * gm.velocityDrag;
            p += v * dt;
        }
        return p.x;
    }

    static void PlayUntil(Func<bool> done, float seconds = 60)
    {
        sAimedY = float.MinValue;
        // Each PlayFrame call counts as 1/60 s, so seconds caps the number of calls at 60 per
        // second.
        for (float t = 0; t < seconds && !done(); t += 1 / 60f) PlayFrame();
        // On failure the message is the screen text, which shows where play ended up.
        Assert.True(done(), Screen());
    }

    // The first tap and hit, then no more taps until the ball has fallen out.
    static void FallOut()
    {
        Player.Run("tap");
        // Four seconds without taps lets the ball drop out of play.
        StandIn.Frames(4f);
        Assert.Contains("@1010: ", Screen());
    }

    // The saved dates put a day back, as if the last run was yesterday; then the app starts again.
    static void RelaunchNextDay(params string[] dateKeys)
    {
        // Only the listed keys are moved back; every other saved value stays as it was.
        foreach (string key in dateKeys) PlayerPrefs.SetString(key, SavedDate(DateTime.Now.AddDays(-1)));
        Relaunch();
    }

    // A day as PUtils saves it, "year-month-day" without leading zeros.
    static string SavedDate(DateTime day) => string.Format("{0}-{1}-{2}", day.Year, day.Month, day.Day);

    [Fact]
    public void G1_LaunchCountsTheLoginAndOpensTheTutorialOrThePlayScene()
    {
        // Launch(0) opens GuideScene and counts the first login with today's date.
        Launch(0);
        Assert.Equal("GuideScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("loginDays"));
        Assert.Equal(SavedDate(DateTime.Now), PlayerPrefs.GetString("loginDate"));
        PlayerPrefs.SetInt("gameLevel", 3);
        // With gameLevel saved as 3, a relaunch goes straight to P001, and a second launch on the
        // same day leaves loginDays at 1.
        Relaunch();
        Assert.StartsWith("scene: P001\nstate: startState", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("loginDays"));
    }

    [Fact]
    public void G4_ARoundStartsWithTheBallAboveTheStartDiscAndTheLevelShown()
    {
        Launch(1);
        string screen = Screen();
        foreach (string line in new[] { "state: startState", "Score: 0", "Best: Best: 0", "Label_Level: Level 1", Target, "taptodrop: Tap to drop" })
            Assert.Contains(line, screen);
        Assert.DoesNotContain("BonusLevel", screen);
        // The ball starts at (0, 10, -2) over the start disc at the origin, and the first discs
        // stand in columns at x = 10 and x = 20.
        Assert.Equal(new Vector3(0, 10, -2), Sphere.transform.position);
        Assert.Equal(Vector3.zero, GameObject.Find("StartBlock/Cube_First").transform.position);
        Assert.Equal(new[] { 10f, 20f }, Discs.Select(c => c.transform.position.x).Distinct().OrderBy(x => x));
        // Finds the first level flagged as a bonus in the card table this device's team uses; team
        // B reads the hard table.
        bool teamB = PUtils.GetGameABTeam() == PUtils.GameABTeam.DefficB;
        int bonusLevel = Enumerable.Range(1, 100).First(l => (teamB ? GameCardHardTemplate.Tem("Card" + l.ToString("D3")).bonus : GameCardTemplate.Tem("Card" + l.ToString("D3")).bonus) == 1);
        PlayerPrefs.SetInt("gameLevel", bonusLevel);
        Relaunch();
        Assert.Contains("BonusLevel: Bonus Level", Screen());
    }

    [Fact]
    public void G5_TheFirstTapDivesOntoTheStartDiscAndPlayBegins()
    {
        Launch(1);
        Player.Run("tap");
        StandIn.Frames(0.3f);
        string screen = Screen();
        Assert.Contains("state: normalState", screen);
        Assert.Contains("ScoreEffect(Clone): Perfect!", screen);
        // The perfect first hit scores twice the sphere's base score.
        Assert.Contains("AddScore(Clone): +" + 2 * GameManagers.instance.GetSphereBaseScore(), screen);
        Transform added = GameObject.Find("AddScore(Clone)").transform;
        float y = added.localPosition.y;
        StandIn.Frames(0.25f);
        // The score label rises 20 units over the next 0.25 s, checked to whole units.
        Assert.Equal(y + 20f, added.localPosition.y, 0);
        Assert.DoesNotContain("taptodrop", screen);
        // The start disc is hidden and a fractured copy takes its place.
        Assert.False(GameObject.Find("StartBlock").transform.Find("Cube_First").gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Cube001_Fractured(Clone)"));
        Assert.Contains("levelStart: 0", MTHelper.Sent);
    }

    [Fact]
    public void G6_DiscColumnsSpawnAheadAndOldOnesGo()
    {
        Launch(1);
        Player.Run("tap");
        PlayUntil(() => Sphere.transform.position.x > 30);
        Assert.Contains(Discs, c => c.transform.position.x > Sphere.transform.position.x + 10);
        // Further on, discs below x = 15 must be gone. Play must still be running in normal state,
        // so the board being checked is not a reset one.
        PlayUntil(() => Sphere.transform.position.x > 65 && State is GameNormalState && !State.mGameOver);
        CubeScript[] discs = Discs;
        Assert.DoesNotContain(discs, c => c.transform.position.x < 15);
        Assert.NotEmpty(GameObject.Find("Art").GetComponentsInChildren<DestoryTimer>().Where(t => t.name.StartsWith("Cloud")));
        // A moving disc advances Speed × 0.5 in half a second (to 2 decimals), so Speed is in
        // units per second.
        CubeScript moving = discs.Last(c => c.Speed > 0);
        float before = moving.transform.position.x;
        StandIn.Frames(0.5f);
        Assert.Equal(before + moving.Speed * 0.5f, moving.transform.position.x, 2);
    }

    [Fact]
    public void G7_HitsAddToTheScoreAndSaveTheBest()
    {
        Launch(1);
        Player.Run("tap");
        bool record = false;
        int best = 0;
        PlayUntil(() =>
        {
            // The record label may show only briefly, so it is latched across frames while the
            // highest score seen is tracked.
            record |= Screen().Contains("New Record(Clone): New Record");
            best = Math.Max(best, GameManagers.instance.score);
            return record && GameManagers.instance.score >= 6;
        });
        Assert.Contains("Score: " + GameManagers.instance.score, Screen());
        // The saved bestScore must equal the highest score seen during play.
        Assert.Equal(best, PlayerPrefs.GetInt("bestScore"));
        Assert.NotNull(Sphere.GetComponentInChildren<TrailRenderer>());
    }

    [Fact]
    public void G8_ClimbingMovesTheProgressAndTheTargetLine()
    {
        Launch(1);
        Transform target = GameObject.Find("Target").transform;
        float targetY = target.position.y;
        Player.Run("tap");
        PlayUntil(() => Sphere.transform.position.y > 30);
        float progress = GameObject.Find("bar").GetComponent<UIProgressBar>().value;
        Assert.True(progress > 0);
        // The height label is the progress fraction times the target height, truncated to whole
        // metres. For example, 0.25 of 40 m shows 10m.
        Assert.Contains("HeightTipsLabel: " + (int)(progress * TargetScript.GetGameTargetHeight()) + "m", Screen());
        // As the ball climbs, the target line drops in world y.
        Assert.True(target.position.y < targetY);
    }

    [Fact]
    public void G9_ReachingTheTargetShowsSuccessAndStartsTheNextLevel()
    {
        Launch(1);
        Player.Run("tap");
        PlayUntil(() => Screen().Contains("@1019: Level 1 complete!"));
        int score = GameManagers.instance.score;
        // gameLevel is already saved as 2 by the time the completion text shows.
        Assert.Equal(2, PlayerPrefs.GetInt("gameLevel"));
        // Two seconds later the next round has started at level 2, with the score carried over.
        StandIn.Frames(2f);
        string screen = Screen();
        Assert.Contains("state: startState", screen);
        Assert.Contains("Label_Level: Level 2", screen);
        Assert.Contains("Score: " + score, screen);
    }

    [Fact]
    public void G10_FallingShowsTheFailedDialogAndRestartGivesANewRound()
    {
        Launch(1);
        FallOut();
        string screen = Screen();
        // The percentage is GameLevel's progress cast to int, so it is truncated rather than
        // rounded.
        Assert.Contains("@1010: " + (int)GameObject.Find("GameLevel").GetComponent<GameLevel>().GetProgressBarPercet() + "% completed", screen);
        Assert.Contains("@1012: Watch a video to continue", screen);
        Click("ResetEvent");
        screen = Screen();
        Assert.Contains("state: startState", screen);
        Assert.Contains("Score: 0", screen);
        Assert.DoesNotContain("@1010", screen);
        Assert.Contains("ads: 1, 2, None", MTHelper.Sent);
    }

    [Fact]
    public void G11_AVideoRevivesTheBallOnceKeepingTheScore()
    {
        Launch(1);
        FallOut();
        int score = GameManagers.instance.score;
        // Clicking Button moves the game into reviveState with the sphere back on screen.
        Click("Button");
        Assert.Contains("state: reviveState", Screen());
        Assert.True(Player.ScreenPointOf("Sphere") != null);
        Player.Run("tap");
        StandIn.Frames(0.5f);
        Assert.Contains("state: normalState", Screen());
        // The first tap after the revive scores, so the score now exceeds the score before the
        // fall.
        Assert.True(GameManagers.instance.score > score);
        StandIn.Frames(4f);
        string screen = Screen();
        Assert.Contains("@1010: ", screen);
        // After the second fall, neither the video offer nor its button is shown.
        Assert.DoesNotContain("@1012", screen);
        Assert.Null(Player.ScreenPointOf("Button"));
    }

    [Fact]
    public void G12_PauseFreezesTheBallUntilResumed()
    {
        Launch(1);
        Player.Run("tap");
        StandIn.Frames(0.3f);
        Click("PauseButton");
        Assert.Contains("Paused: Paused", Screen());
        Vector3 at = Sphere.transform.position;
        StandIn.Frames(1f);
        // While paused, the ball does not move for a whole second of frames.
        Assert.Equal(at, Sphere.transform.position);
        Click("ResetEvent");
        Assert.DoesNotContain("Paused", Screen());
        Assert.NotEqual(at, Sphere.transform.position);
        // Losing focus brings the pause label back as well.
        Player.Run("focus off");
        Assert.Contains("Paused: Paused", Screen());
    }

    [Fact]
    public void G14_ASkinUnlockedByLoginDaysIsOfferedOnceAndCanBeChosen()
    {
        Launch(1);
        // The next-day relaunch makes loginDays 2, which brings up the skin offer.
        RelaunchNextDay("loginDate");
        StandIn.Frames(0.3f);
        Assert.Contains("@1015: Log in 2 days to unlock", Screen());
        Click("Use");
        Assert.Equal(2, PlayerPrefs.GetInt("SphereSkin"));
        // Choosing the skin saves SphereSkin as 2 and swaps the ball's material to Sphere_02.
        Assert.Equal("Sphere_02", Sphere.GetComponent<MeshRenderer>().material.name);
        // After a later launch and a focus return, the offer does not appear again.
        Relaunch();
        Player.Run("focus on");
        Assert.DoesNotContain("@1015", Screen());
    }

    [Fact]
    public void G17_ANewDayCountsALoginAndRetentionDays()
    {
        Launch(1);
        Assert.Equal(SavedDate(DateTime.Now), PlayerPrefs.GetString("firstLoginDate"));
        // Moving firstLoginDate back as well makes this launch the day after the first one, which
        // counts as day-1 retention.
        RelaunchNextDay("loginDate", "firstLoginDate");
        Assert.Equal(2, PlayerPrefs.GetInt("loginDays"));
        Assert.Equal(1, PlayerPrefs.GetInt("Day 1 Retained"));
        Assert.Contains("AF+FB: Day 1 Retained", MTHelper.Sent);
        // A focus cycle on the same day adds no login and sends the retention event only once.
        Player.Run("focus off");
        Player.Run("focus on");
        Assert.Equal(2, PlayerPrefs.GetInt("loginDays"));
        Assert.Single(MTHelper.Sent, e => e.EndsWith("Day 1 Retained"));
    }

    [Fact]
    public void G18_LeavingSetsRemindersAndPausesComingBackClearsThem()
    {
        Launch(1);
        Player.Run("tap");
        StandIn.Frames(0.3f);
        Player.Run("focus off");
        // Leaving schedules three local notifications and pauses play; coming back clears all of
        // them.
        Assert.Equal(3, WJUtils.LocalNotifications.Count);
        Assert.True(GameManagers.instance.PauseMove);
        Assert.Contains("Paused: Paused", Screen());
        Player.Run("focus on");
        Assert.Empty(WJUtils.LocalNotifications);
    }

    [Fact]
    public void G19_AdEventsAreTrackedAndTheRewardRevives()
    {
        Launch(1);
        FallOut();
        Click("Button");
        // Clicking the video sends two ads events with type 3. Restarting after the revived ball
        // falls again sends the pair with type 2.
        Assert.Contains("ads: 1, 3, None", MTHelper.Sent);
        Assert.Contains("ads: 2, 3, None", MTHelper.Sent);
        Assert.Contains("state: reviveState", Screen());
        Player.Run("tap");
        StandIn.Frames(4.5f);
        Click("ResetEvent");
        Assert.Contains("ads: 1, 2, None", MTHelper.Sent);
        Assert.Contains("ads: 2, 2, None", MTHelper.Sent);
    }

    [Fact]
    public void G20_TheDeviceIdPicksTheTeamAndItsTables()
    {
        Launch(1);
        string id = SystemInfo.deviceUniqueIdentifier;
        // The team is the last six hex digits of the device id, mod 2. For example, an id ending
        // 00000F gives 15, which is team 1.
        int team = Convert.ToInt32(id.Substring(id.Length - 6), 16) % 2;
        Assert.Equal(team, PlayerPrefs.GetInt("testABTeam"));
        // Team 1 reads level 1's target from the hard table, team 0 from the normal table.
        int target = team == 1 ? GameCardHardTemplate.Tem("Card001").target : GameCardTemplate.Tem("Card001").target;
        Assert.Contains("Label_Pass_Height: " + target + "m", Screen());
    }
}
