// The level, built in code as its Unity scene would hold it: a track of ground boxes that turns at four corners,
// obstacles past the corners, and the triggers along it; materials, clips and the windmill are named placeholders.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelScene : Scene
{
    /// <summary>
    /// Kept public so Status and callers can read the scene once it is built. The bridge, the wall
    /// and the two lamps are empty objects; pause and the triggers are given them to switch on and
    /// off.
    /// </summary>
    public readonly GameObject player, canvas, bridge, wall, lamp1, lamp2;
    public readonly Controller controller;
    public readonly StartEndAndPause pause;
    public readonly ProgressCounter progress;
    public readonly CollisionDetection collision;
    public readonly CameraOffset cameraOffset;
    public readonly Camera mainCamera;
    public readonly Animator rise, spin;
    /// <summary>
    /// One material is shared by every ground box, by the colour trigger and by pause.Rigged, so a
    /// colour set on it shows on the whole track at once.
    /// </summary>
    public readonly Material ground = new Material { name = "Ground" };
    public readonly Text fps;
    public readonly MillBladeRotation windmill;

    public LevelScene()
    {
        Engine.Clear();
        // The player's box spans y 0.1 to 0.5, so it rests on the ground's top face at y 0.1. It
        // starts near the beginning of the first strip, which covers x 0 to 5 and z 0 to 1.
        player = Box("Player", "Player", 0.5f, 0.3f, 0.5f, 0.4f, 0.4f, 0.4f);
        controller = player.AddComponent<Controller>();
        controller.moveSpeed = 2;
        controller.playerMaterial = new Material { name = "Line" };
        controller.trail = new GameObject("Trail");
        controller.trail.AddComponent<ParticleSystem>();
        controller.trail.transform.SetParent(player.transform);
        controller.trail.SetActive(false);
        // A trigger 0.1 high, spanning y 0.05 to 0.15, so it overlaps the ground's top at y 0.1
        // while the player stands there. It is parented to the player so it travels with it.
        var checker = Box("Ground Checker", "Ground Checker", 0.5f, 0.1f, 0.5f, 0.2f, 0.1f, 0.2f, true);
        checker.transform.SetParent(player.transform);
        var groundChecker = checker.AddComponent<GroundChecker>();
        // A trigger slightly smaller than the player and centred on it. It starts disabled, and
        // pause is handed it as collisionDetection.
        var detector = Box("Collision Detection", "Untagged", 0.5f, 0.3f, 0.5f, 0.3f, 0.3f, 0.3f, true);
        detector.transform.SetParent(player.transform);
        collision = detector.AddComponent<CollisionDetection>();
        collision.enabled = false;
        // The chained assignment gives the ground checker and the detector the same Controller.
        groundChecker.controller = collision.controller = controller;
        groundChecker.collisionDetection = detector;

        // The camera is placed behind and above the start, at x -2.5, y 5, z -3.5, and
        // CameraOffset is then handed the player.
        mainCamera = Add<Camera>("Main Camera");
        mainCamera.transform.position = new Vector3(-2.5f, 5, -3.5f);
        cameraOffset = mainCamera.gameObject.AddComponent<CameraOffset>();
        cameraOffset.player = player;

        // pause and progress share this object and are wired to each other below through
        // progress.start and pause.progressCounter.
        var manager = new GameObject("Manager");
        pause = manager.AddComponent<StartEndAndPause>();
        progress = manager.AddComponent<ProgressCounter>();
        canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        collision.canvas = canvas;
        collision.continuationScreen = Add<Animator>("Continuation Screen");
        collision.timerFill = Add<Animator>("Timer Fill");
        collision.song = Add<AudioSource>("Song");
        collision.song.clip = new AudioClip { name = "Level Song" };
        collision.pause = pause;
        collision.rigidbodyComp = player.GetComponent<Rigidbody>();

        progress.controller = controller;
        progress.start = pause;
        progress.ProgressDisplay = Add<Text>("Progress");
        progress.GemCounterDisplay = Add<Text>("Gems");
        progress.CrownCoutnerDisplay = Add<Text>("Crowns");
        progress.LivesDisplay = Add<Text>("Lives");
        progress.GPauseDisplay = Add<Text>("Pause Gems");
        progress.CPauseDisplay = Add<Text>("Pause Crowns");
        // Four triggers on the track set AddGems and three set AddCrowns, so MaxGems 4 matches the
        // gems on offer.
        progress.MaxGems = 4;
        progress.Lives = 10;
        progress.MaxProg = 100;
        progress.progressSpeed = 6;
        progress.ProgressBar = new GameObject("Progress Bar");
        progress.fader = Add<Animator>("Fader");
        progress.fader.enabled = false;

        rise = Add<Animator>("Rising Pillar");
        spin = Add<Animator>("Spinning Ring");
        rise.enabled = spin.enabled = false;
        bridge = new GameObject("Bridge");
        wall = new GameObject("Wall");
        lamp1 = new GameObject("Lamp 1");
        lamp2 = new GameObject("Lamp 2");
        // The bridge and lamps start inactive and the wall active. The StartUp and checkpoint 1
        // lists restore this bridge and wall layout, undoing the switches trigger further along,
        // which enables the bridge and disables the wall.
        bridge.SetActive(false);
        lamp1.SetActive(false);
        lamp2.SetActive(false);

        pause.cameraOffset = cameraOffset;
        pause.Arrow = Add<Animator>("Arrow");
        pause.controller = controller;
        pause.progressCounter = progress;
        pause.CheckPoint1Progress = 27;
        pause.CheckPoint2Progress = 41;
        pause.Rigged = new[] { ground };
        // Read now, before any trigger can recolour the shared ground material.
        pause.normalColor = ground.color;
        // Each marker stands where a turn trigger sits: checkpoint 1 at Turn1's (5.5, 4.5) and
        // checkpoint 2 at Turn2's (9.5, 5.5).
        pause.Checkpoints = new[] { Marker("Checkpoint 1", 5.5f, 4.5f), Marker("Checkpoint 2", 9.5f, 5.5f) };
        pause.C1ObjectsReenable = new[] { wall };
        pause.C1ObjectsDisable = new[] { bridge };
        // This chained assignment, and those below it, give the C1 and C2 fields one shared array
        // each, so writing an element through one changes the other too.
        pause.C2ObjectsReenable = pause.C2ObjectsDisable = new GameObject[0];
        pause.StartUpObjectsReenable = new[] { wall };
        pause.StartUpObjectsDisable = new[] { bridge, lamp1, lamp2 };
        pause.C1ReverseAnimators = pause.C2ReverseAnimators = new[] { spin };
        pause.C1ReverseAnimationNames = pause.C2ReverseAnimationNames = new[] { "Spin Reverse" };
        pause.C1DisableAnimators = pause.C2DisableAnimators = new Animator[0];
        pause.C1DisableAnimationNames = pause.C2DisableAnimationNames = new string[0];
        // Paired by index with StartUpAnimationNames, so rise goes with "Rise Reverse" and spin
        // with "Spin Reverse"; both arrays are kept in the same order.
        pause.StartUpAnimators = new[] { rise, spin };
        pause.StartUpAnimationNames = new[] { "Rise Reverse", "Spin Reverse" };
        pause.collisionDetection = collision;
        pause.timer = Add<Text>("Revive Timer");
        pause.Seconds = 10;
        // Given the checker's GameObject, not its GroundChecker component.
        pause.groundChecker = checker;
        pause.Restart = Add<Button>("Restart");

        // The track: +x to the first corner, +z to the second, +x past checkpoint 1 to the third, +z past checkpoint 2
        // and the jump pad's gap to the fourth, then +x, where the auto turns lead to the finish.
        Ground(2.5f, 0.5f, 5, 1);
        Ground(4.5f, 2.5f, 1, 5);
        Ground(7, 4.5f, 6, 1);
        // x and z are each box's centre, and sizeX and sizeZ its extents. This strip covers z 4 to
        // 7.7 and the next starts at z 9.3, leaving a gap 1.6 long where the jump pad lies.
        Ground(9.5f, 5.85f, 1, 3.7f);
        Ground(9.5f, 11.15f, 1, 3.7f);
        Ground(12.5f, 12.5f, 7, 1);
        Ground(14.5f, 14, 1, 4);
        Ground(17, 15.5f, 6, 1);
        Box("Obstacle", "Object", 5.6f, 0.3f, 0.5f, 0.6f, 0.6f, 0.6f);
        Box("Obstacle", "Object", 10.6f, 0.3f, 4.5f, 0.6f, 0.6f, 0.6f);
        // This smaller obstacle sits inside that gap, between z 7.7 and 9.3, with its top at y
        // 0.5.
        Box("Obstacle", "Object", 9.5f, 0.3f, 8.7f, 0.4f, 0.4f, 0.4f);

        // Triggers on +x strips are 0.2 deep along x and 1 wide; those on +z strips swap the two
        // sizes, so each spans its strip's full width. Their height, y 0.2 to 0.6, covers the
        // player's box.
        var music = Trigger(1.5f, 0.5f, 0.2f, 1);
        // Sound and Songs are paired by index: the level's song source with the drop clip.
        music.Music = music.Clip = true;
        music.Sound = new[] { collision.song };
        music.Songs = new[] { new AudioClip { name = "Level Song Drop" } };
        var effects = Trigger(2.5f, 0.5f, 0.2f, 1);
        effects.AddGems = effects.Animation = effects.SetAnimatorBoolean = true;
        // Animators and LevelSpecificAnimatorStates share one array holding rise.
        effects.Animators = effects.LevelSpecificAnimatorStates = new[] { rise };
        effects.AnimationNames = new[] { "Rise" };
        effects.BooleanNames = new[] { "Raised" };
        var treasure = Trigger(3.5f, 0.5f, 0.2f, 1);
        treasure.AddGems = treasure.AddCrowns = true;
        var lamps = Trigger(4.5f, 2.5f, 1, 0.2f);
        lamps.Enable = lamps.UseDelay = true;
        lamps.EnableObjects = new[] { lamp1, lamp2 };
        var colors = Trigger(4.5f, 3.5f, 1, 0.2f);
        colors.ChangeCol = colors.ChangeSkyColor = colors.ChangeFogColor = colors.ChangeCameraFieldOfView = true;
        colors.MaterialsToChangeColor = new[] { ground };
        colors.newColor = new Color(1, 0.5f, 0.3f);
        colors.SkyColor = new Color(0.1f, 0.1f, 0.3f);
        colors.AmbientColor = new Color(0.2f, 0.2f, 0.4f);
        colors.FogColor = new Color(0.3f, 0.1f, 0.2f);
        colors.FieldOfView = 300;
        // This colour trigger is the one handed to pause through DisableTriggers.
        pause.DisableTriggers = new[] { colors };
        // Spans z 5.4 to 6.0, just past where the +z strip ends at z 5.
        Trigger(4.5f, 5.7f, 1, 0.6f).End = true;
        Trigger(5.5f, 4.5f, 0.2f, 1).Turn1 = true;
        var speed = Trigger(6.5f, 4.5f, 0.2f, 1);
        speed.SpeedPad = true;
        speed.SpeedBoost = 1;
        var reset = Trigger(7.5f, 4.5f, 0.2f, 1);
        reset.Reset = true;
        // SpeedReset 2 equals the controller's starting moveSpeed.
        reset.SpeedReset = 2;
        var switches = Trigger(8.5f, 4.5f, 0.2f, 1);
        switches.Enable = switches.Disable = switches.AddGems = true;
        switches.EnableObjects = new[] { bridge };
        switches.DisableObjects = new[] { wall };
        Trigger(9.5f, 5.5f, 1, 0.2f).Turn2 = true;
        var ring = Trigger(9.5f, 6.5f, 1, 0.2f);
        ring.AddCrowns = ring.Animation = true;
        ring.Animators = new[] { spin };
        ring.AnimationNames = new[] { "Spin" };
        var jump = Trigger(9.5f, 7.7f, 1, 0.8f);
        jump.JumpPad = true;
        jump.JumpForce = 5;
        Trigger(9.5f, 10.5f, 1, 0.2f).AddGems = true;
        // Spans z 13.4 to 14.0, just past where this +z strip ends at z 13.
        Trigger(9.5f, 13.7f, 1, 0.6f).End = true;
        Trigger(11.5f, 12.5f, 0.2f, 1).AddCrowns = true;
        Trigger(14.5f, 12.5f, 0.2f, 1).LeftTurn = true;
        Trigger(14.5f, 15.5f, 1, 0.2f).StraightTurn = true;
        Trigger(17.5f, 15.5f, 0.2f, 1).Finish = true;
        Trigger(18.5f, 16.5f, 1, 1).Complete = true;

        fps = Add<Text>("FPS");
        // The counter writes into the same Text that fps holds.
        fps.gameObject.AddComponent<FramesPerSecond>().UICounter = fps;
        windmill = Add<MillBladeRotation>("Windmill");
        windmill.millBlades = new[] { new GameObject("Blades").transform };
        windmill.Z = 90;
    }

    /// <summary>
    /// Ground boxes are 0.2 high and centred on y 0, so their top is at y 0.1; each one gets the
    /// shared material.
    /// </summary>
    void Ground(float x, float z, float sizeX, float sizeZ) =>
        Box("Ground", "Ground", x, 0, z, sizeX, 0.2f, sizeZ).GetComponent<Renderer>().material = ground;

    /// <summary>
    /// A bare object with no collider, at height 0.28, which serves as a checkpoint position.
    /// </summary>
    static GameObject Marker(string name, float x, float z)
    {
        var marker = new GameObject(name);
        marker.transform.position = new Vector3(x, 0.28f, z);
        return marker;
    }

    /// <summary>
    /// Each trigger gets the scene's cameraOffset, progress, pause, controller, collision and
    /// mainCamera. So it is called only after the constructor has set all six; an earlier call
    /// would hand it nulls.
    /// </summary>
    CustomizbleTriggers Trigger(float x, float z, float sizeX, float sizeZ)
    {
        var trigger = Box("Trigger", "Untagged", x, 0.4f, z, sizeX, 0.4f, sizeZ, true).AddComponent<CustomizbleTriggers>();
        trigger.cameraOffset = cameraOffset;
        trigger.counter = progress;
        trigger.start = pause;
        trigger.controller = controller;
        trigger.collisionDetection = collision;
        trigger.mainCamera = mainCamera;
        return trigger;
    }

    /// <summary>
    /// Uses the invariant culture so numbers keep '.' as the decimal mark. The crash note follows
    /// the revive timer text only when HasCrashed is true, and a continuation screen with no state
    /// reads "none".
    /// </summary>
    public override string Status() => string.Format(CultureInfo.InvariantCulture,
        "{0:0.00}s at {1} heading {2}, {3}, gems {4}, crowns {5}, lives {6}, revive {7}{8}, screen: {9}",
        Time.time, player.transform.position, controller.rotationDirection, progress.ProgressDisplay.text,
        progress.GemCounterDisplay.text, progress.CrownCoutnerDisplay.text, progress.LivesDisplay.text, pause.timer.text,
        collision.HasCrashed ? ", crashed" : "", collision.continuationScreen.state ?? "none");
}
