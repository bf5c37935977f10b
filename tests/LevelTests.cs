// One test for each job of the level, played through the example's scene as a player plays it.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The assembly attribute above turns off parallel runs, because Engine, Input, Time, Screen,
/// Application and SceneManager keep their state in static fields that every scene shares.
/// </summary>
public class LevelTests
{
    // The seconds to play after the start press and after the presses at the first four corners, as example/level.txt does.
    static readonly float[] Route = { 1.98f, 2, 2.34f, 3.98f };
    /// <summary>
    /// xUnit builds a new instance for each [Fact], so each test plays its own freshly built level.
    /// </summary>
    readonly LevelScene level = new LevelScene();

    // Starts and plays to the corner after the given number of presses, turning at the corners before it.
    void Run(int presses)
    {
        // Press 0 is the start press and each later press is a corner turn. Each press plays one
        // frame and then Route[press] seconds, so Run(2) covers 0.02 + 1.98 + 0.02 + 2 = 4.02
        // seconds. Asking for more than four presses runs past the end of Route and throws.
        for (int press = 0; press < presses; press++)
            level.Press("Space", Route[press]);
    }

    /// <summary>
    /// Only x and z are checked. xUnit's precision argument of 2 rounds both values to two decimal
    /// places before comparing, so positions must agree to within about 0.005.
    /// </summary>
    void AssertAt(float x, float z)
    {
        Assert.Equal(x, level.player.transform.position.x, 2);
        Assert.Equal(z, level.player.transform.position.z, 2);
    }

    [Fact]
    public void StartSpendsALifeResetsTheCountsAndRuns()
    {
        // Both counts are set before the first frame, so the start press can be seen to bring both
        // counters back to zero.
        level.progress.Gems = level.progress.Crowns = 2;
        float cameraX = level.mainCamera.transform.position.x;
        // After half a second with no key, the player is expected to still be at the start corner
        // (0.5, 0.5).
        level.Play(0.5f);
        AssertAt(0.5f, 0.5f);
        // UpArrow starts the run as Space does elsewhere. Half a second on, x has gone from 0.5 to
        // 1.5, which is one unit at the moveSpeed of 2 that the speed-pad test expects away from
        // the pad, and one life has been spent.
        level.Press("UpArrow", 0.5f);
        Assert.Equal(9, level.progress.Lives);
        Assert.Equal("0/4", level.progress.GemCounterDisplay.text);
        Assert.Equal("0/3", level.progress.CrownCoutnerDisplay.text);
        AssertAt(1.5f, 0.5f);
        Assert.True(level.controller.trail.activeSelf);
        Assert.Equal("Level Progress: 3%", level.progress.ProgressDisplay.text);
        // The camera is expected to follow along x by more than half a unit.
        Assert.True(level.mainCamera.transform.position.x > cameraX + 0.5f);
    }

    [Fact]
    public void WithUseTouchATouchStartsAndTurnsAndKeysDoNot()
    {
        // UseTouch is set before the controller's first frame, so only a touch counts from the
        // start.
        level.controller.UseTouch = true;
        // With UseTouch on, Space does not start the run and the player is still at the start.
        level.Press("Space", 0.5f);
        AssertAt(0.5f, 0.5f);
        level.Press("Touch", 1);
        // With UseTouch on, Space during the run does not turn, and the direction stays 0.
        level.Press("Space", 0.96f);
        Assert.Equal(0, level.controller.rotationDirection);
        // This touch comes 1 + 0.02 + 0.96 = 1.98 seconds after the starting touch, the same wait
        // as Route's first, so it lands at the first corner and turns to -90.
        level.Press("Touch", 0.1f);
        Assert.Equal(-90, level.controller.rotationDirection);
    }

    [Fact]
    public void APressTurnsAndLeavesTrailBlocksThatGoAfterDestroyTrailTime()
    {
        Run(1);
        // A press at the first corner turns to -90, and the player then moves on in z past 0.6.
        level.Press("Space", 0.1f);
        Assert.Equal(-90, level.controller.rotationDirection);
        Assert.True(level.player.transform.position.z > 0.6f);
        // FindGameObjectsWithTag only finds blocks that are still in Engine.objects and active.
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Trail Block"));
        // About two seconds after the first turn, the next press turns back to 0.
        level.Play(1.88f);
        level.Press("Space", 0.1f);
        Assert.Equal(0, level.controller.rotationDirection);
        // After 2.1 more seconds no trail block is left, because Engine.Frame drops each one from
        // Engine.objects once its Destroy time is reached.
        level.Play(2.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Trail Block"));
    }

    [Fact]
    public void OffTheGroundAPressDoesNotTurnAndTheTrailPauses()
    {
        Run(3);
        // This fourth press turns the line to -90, and two seconds later the player is expected to
        // be off the ground.
        level.Press("Space", 2);
        // A click while off the ground leaves the direction at -90 and the trail's ParticleSystem
        // stopped.
        level.Press("Mouse", 0.1f);
        Assert.Equal(-90, level.controller.rotationDirection);
        Assert.False(level.controller.trail.GetComponent<ParticleSystem>().isPlaying);
        // 1.86 seconds later, back on the ground, the same click turns to 0 and the trail plays
        // again.
        level.Play(1.86f);
        level.Press("Mouse", 0.1f);
        Assert.Equal(0, level.controller.rotationDirection);
        Assert.True(level.controller.trail.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void GemsAndCrownsCountUp()
    {
        // Passing the first corner is expected to pick up two of four gems and one of three
        // crowns, shown alike on the in-play counters and on the pause displays.
        Run(1);
        Assert.Equal("2/4", level.progress.GemCounterDisplay.text);
        Assert.Equal("2/4", level.progress.GPauseDisplay.text);
        Assert.Equal("1/3", level.progress.CrownCoutnerDisplay.text);
        Assert.Equal("1/3", level.progress.CPauseDisplay.text);
    }

    [Fact]
    public void TriggersPlayMusicAndAnimationsSwitchObjectsAndChangeColours()
    {
        // By the first corner the song is the drop clip at full volume, and the rise animator is
        // on in its Rise state with Raised set.
        Run(1);
        Assert.True(level.collision.song.isPlaying);
        Assert.Equal(1, level.collision.song.volume);
        Assert.Equal("Level Song Drop", level.collision.song.clip.name);
        Assert.True(level.rise.enabled);
        Assert.Equal("Rise", level.rise.state);
        Assert.True(level.rise.booleans["Raised"]);
        // One second after the corner turn the first lamp is on and the second is still off; half
        // a second later the second is on too.
        level.Press("Space", 1);
        Assert.True(level.lamp1.activeSelf);
        Assert.False(level.lamp2.activeSelf);
        level.Play(0.5f);
        Assert.True(level.lamp2.activeSelf);
        // 0.48 seconds on, the camera clears to a solid colour, and the ambient colour, fog
        // colour, background colour and far plane have all changed. The ground's green is then
        // between 0.5 and 0.7.
        level.Play(0.48f);
        Assert.Equal(CameraClearFlags.SolidColor, level.mainCamera.clearFlags);
        Assert.Equal(new Color(0.1f, 0.1f, 0.3f), level.mainCamera.backgroundColor);
        Assert.Equal(new Color(0.2f, 0.2f, 0.4f), RenderSettings.ambientSkyColor);
        Assert.Equal(new Color(0.3f, 0.1f, 0.2f), RenderSettings.fogColor);
        Assert.Equal(300, level.mainCamera.farClipPlane);
        Assert.InRange(level.ground.color.g, 0.5f, 0.7f);
        // The bridge stays hidden until the next corner press, and 2.34 seconds after that press
        // the bridge is shown and the wall hidden.
        Assert.False(level.bridge.activeSelf);
        level.Press("Space", 2.34f);
        Assert.True(level.bridge.activeSelf);
        Assert.False(level.wall.activeSelf);
    }

    [Fact]
    public void TheSpeedPadSpeedsUpAndTheJumpPadTakesTheCrashCheckOffUntilGrounded()
    {
        Run(2);
        // One second after the second corner press, the speed pad has raised moveSpeed to 3 and
        // the trail's simulation speed to 1.5. 0.34 seconds later the speed is back to 2.
        level.Press("Space", 1);
        Assert.Equal(3, level.controller.moveSpeed);
        Assert.Equal(1.5f, level.controller.trail.GetComponent<ParticleSystem>().main.simulationSpeed);
        level.Play(0.34f);
        Assert.Equal(2, level.controller.moveSpeed);
        level.Play(1);
        // Two seconds after the third corner press the player is on the jump pad: the Rigidbody's
        // force reads 500 upward and the crash checker's object is switched off.
        level.Press("Space", 2);
        Assert.Equal(500, level.player.GetComponent<Rigidbody>().force.y);
        Assert.False(level.collision.gameObject.activeSelf);
        // Engine sends trigger messages only to active objects, so no contact reaches the crash
        // checker while its object is off. A second later it is on again and HasCrashed is still
        // false.
        level.Play(1);
        Assert.True(level.collision.gameObject.activeSelf);
        Assert.False(level.collision.HasCrashed);
    }

    [Fact]
    public void LeftAndStraightTurnTriggersTurnTheLine()
    {
        Run(4);
        // After the four Route presses, a fifth press and 2.5 seconds leave the direction at -90.
        // 1.5 seconds later it is back to 0 with z past 15.
        level.Press("Space", 2.5f);
        Assert.Equal(-90, level.controller.rotationDirection);
        level.Play(1.5f);
        Assert.Equal(0, level.controller.rotationDirection);
        Assert.True(level.player.transform.position.z > 15);
    }

    [Fact]
    public void TurnTriggersMarkTheCheckpoints()
    {
        Run(2);
        // Checkpoint 1 is still unset after two presses and is set once the third press's 2.34
        // seconds have played.
        Assert.False(level.pause.HasReachedC1);
        level.Press("Space", Route[2]);
        Assert.True(level.pause.HasReachedC1);
        // 0.6 seconds after the next press the second checkpoint replaces the first, so C1 is
        // cleared and C2 is set.
        level.Press("Space", 0.6f);
        Assert.False(level.pause.HasReachedC1);
        Assert.True(level.pause.HasReachedC2);
    }

    [Fact]
    public void AnObstacleBeforeACheckpointShowsTheEndingAndLocksTheControls()
    {
        Run(1);
        // With no turn at the first corner the player crashes within a second. With no checkpoint
        // reached, only the ending screen shows.
        level.Play(1);
        Assert.True(level.collision.HasCrashed);
        Assert.True(level.canvas.activeSelf);
        Assert.Equal("Show Ending Screen Only", level.collision.continuationScreen.state);
        float x = level.player.transform.position.x, volume = level.collision.song.volume;
        // A click after the crash changes nothing: x stays where it was, z stays at 0.5 and the
        // direction stays at 0, while the song keeps fading down.
        level.Press("Mouse", 0.2f);
        AssertAt(x, 0.5f);
        Assert.Equal(0, level.controller.rotationDirection);
        Assert.True(level.collision.song.volume < volume);
    }

    [Fact]
    public void AnEndTriggerPastACheckpointCountsDownToTheEnding()
    {
        Run(4);
        // A second after the four Route presses the player meets an end trigger past a checkpoint.
        // The camera offset turns off and the continuation screen shows with its timer at 10.
        level.Play(1);
        Assert.True(level.collision.HasCrashed);
        Assert.False(level.cameraOffset.enabled);
        Assert.Equal("Show Continuation Screen", level.collision.continuationScreen.state);
        Assert.Equal("Fill Timer", level.collision.timerFill.state);
        Assert.Equal("10", level.pause.timer.text);
        // The timer counts whole seconds: it reads 9 after one more second and 0 after nine more,
        // when the ending screen alone shows.
        level.Play(1);
        Assert.Equal("9", level.pause.timer.text);
        level.Play(9);
        Assert.Equal("0", level.pause.timer.text);
        Assert.Equal("Show Ending Screen Only", level.collision.continuationScreen.state);
    }

    [Fact]
    public void SpaceAfterACrashRevivesAtTheStartOrTheLastCheckpoint()
    {
        Run(1);
        level.Play(1);
        // After a crash before any checkpoint, Space and 1.1 seconds revive the player at the
        // start with progress 0 and the rise animation reversed.
        level.Press("Space", 1.1f);
        Assert.False(level.collision.HasCrashed);
        AssertAt(0.5f, 0.5f);
        Assert.Equal(0, level.progress.CurProg);
        Assert.Equal("Rise Reverse", level.rise.state);
        // Run's first press starts the revived run again. This crash comes past checkpoint 1, so
        // the revive is at (5.5, 4.5) with progress 27, the wall shown, the bridge hidden, the
        // ground back to normalColor and the camera 3 units behind in x.
        Run(3);
        level.Play(1);
        level.Press("Space", 1.1f);
        AssertAt(5.5f, 4.5f);
        Assert.Equal(27, level.progress.CurProg);
        Assert.True(level.wall.activeSelf);
        Assert.False(level.bridge.activeSelf);
        Assert.Equal(level.pause.normalColor, level.ground.color);
        Assert.Equal(level.player.transform.position.x - 3, level.mainCamera.transform.position.x, 2);
        // A start press and a turn held for 3.98 seconds reach the last checkpoint. The next
        // revive is there, at (9.5, 5.5) facing -90 with progress 41, with the camera offset back
        // on and the spin reversed.
        level.Press("Space", 1.8f);
        level.Press("Space", 3.98f);
        level.Play(1);
        level.Press("Space", 1.1f);
        AssertAt(9.5f, 5.5f);
        Assert.Equal(-90, level.controller.rotationDirection);
        Assert.Equal(41, level.progress.CurProg);
        Assert.True(level.cameraOffset.enabled);
        Assert.Equal("Spin Reverse", level.spin.state);
    }

    [Fact]
    public void NoShowsTheEndingAndTheNextReviveIsAtTheStart()
    {
        Run(3);
        level.Play(1);
        // No is called directly on the pause script rather than through a button press, after a
        // crash past checkpoint 1.
        level.pause.No();
        Assert.Equal("Transition To Ending", level.collision.continuationScreen.state);
        // After No, the revive is at the start rather than the checkpoint, with the second lamp
        // and the bridge off.
        level.Press("Space", 1.1f);
        AssertAt(0.5f, 0.5f);
        Assert.False(level.lamp2.activeSelf || level.bridge.activeSelf);
    }

    [Fact]
    public void WithNoLivesLeftACrashShowsTheEndingAndNothingRevives()
    {
        // Lives is set before the first frame, and the start press spends that one life, as the
        // 8-to-7 step in the lives test shows.
        level.progress.Lives = 1;
        Run(3);
        level.Play(1);
        Assert.Equal("Show Ending Screen Only", level.collision.continuationScreen.state);
        // Space neither revives the player nor moves them back: HasCrashed stays true and x stays
        // past 10.
        level.Press("Space", 1.1f);
        Assert.True(level.collision.HasCrashed);
        Assert.True(level.player.transform.position.x > 10);
    }

    [Fact]
    public void LivesStayAtMost15AndComeBackAfterAStartAt7OrFewer()
    {
        level.progress.Lives = 16;
        // A single frame brings 16 down to the cap of 15.
        level.Play(Scene.Step);
        Assert.Equal(15, level.progress.Lives);
        level.progress.Lives = 8;
        // A start from 8 leaves 7, and nothing comes back over the next 10.1 seconds because the
        // start was above 7.
        level.Press("Space", 10.1f);
        Assert.Equal(7, level.progress.Lives);
        // A revive and then a new start leave 6.
        level.Press("Space", 1.1f);
        level.Press("Space", 0.1f);
        Assert.Equal(6, level.progress.Lives);
        // That start was at 7 or fewer, so ten seconds later one life has come back, giving 7 of
        // 15.
        level.Play(10);
        Assert.Equal("7/15", level.progress.LivesDisplay.text);
        level.Press("Space", 1.1f);
        level.Press("Space", 10);
        Assert.Equal(7, level.progress.Lives); // one regain at a time
    }

    [Fact]
    public void TheFinishTurnsAndLocksTheLineAndCompleteShowsTheEnding()
    {
        Run(4);
        // After the four Route presses, a fifth press and 5.2 seconds reach the finish: the line
        // has turned to -45, the ground checker and the camera offset are off, and
        // HasCompletedLevel is set.
        level.Press("Space", 5.2f);
        Assert.Equal(-45, level.controller.rotationDirection);
        Assert.False(level.pause.groundChecker.activeSelf);
        Assert.False(level.cameraOffset.enabled);
        Assert.True(level.pause.HasCompletedLevel);
        // A press after the finish no longer turns and brings up the ending screen, and over the
        // next half second the player stays where it stopped.
        level.Press("Space", 0.5f);
        Assert.Equal(-45, level.controller.rotationDirection);
        Assert.Equal("Show Ending Screen Only", level.collision.continuationScreen.state);
        var stopped = level.player.transform.position;
        level.Play(0.5f);
        AssertAt(stopped.x, stopped.z);
    }

    [Fact]
    public void EscapeOnTheEndingScreenLoadsTheCreditsAfterTheFader()
    {
        Run(1);
        level.Play(1);
        level.controller.enabled = false; // ProgressCounter asks for it, and no script does it
        // Escape on the ending screen enables the fader. 0.92 seconds after the press no scene has
        // been loaded, and by 1.12 seconds Credits has.
        level.Press("Escape", 0.9f);
        Assert.True(level.progress.fader.enabled);
        Assert.Null(SceneManager.loadedScene);
        level.Play(0.2f);
        Assert.Equal("Credits", SceneManager.loadedScene);
    }

    [Fact]
    public void EscapeQuits()
    {
        // Escape on the very first frame, before any start, sets Application.quitRequested.
        level.Press("Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AwakeHalvesTheResolutionAndTheCounterShowsTheFrameRate()
    {
        // Two seconds is 100 frames of Scene.Step. The expected 50 FPS is 1 / 0.02, and 960 by 540
        // is half of the 1920 by 1080 that Screen.currentResolution gives.
        level.Play(2);
        Assert.Equal(960, Screen.width);
        Assert.Equal(540, Screen.height);
        Assert.Equal(200, Application.targetFrameRate);
        Assert.Matches(@"^50(\.\d+)?FPS\n480 x 270$", level.fps.text);
        // Screen is static and Engine.Clear leaves it alone, so the width is still 960 from the
        // first scene. Reading 960 rather than 480 shows that the halving is not taken from the
        // width already set.
        new LevelScene().Play(Scene.Step); // the scene loaded again
        Assert.Equal(960, Screen.width);
    }

    [Fact]
    public void TheWindmillBladesTurn()
    {
        level.Play(1);
        // Transform.right is the rotation applied to (1, 0, 0), so a y of 1 means that after one
        // second the first blade's x axis points straight up, a quarter turn about z or that plus
        // whole turns.
        Assert.Equal(1, level.windmill.millBlades[0].right.y, 3);
    }
}
