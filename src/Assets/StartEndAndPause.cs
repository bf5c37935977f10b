/*
 * Runs the level's start, death-continue and respawn flow. A start input in Update launches
 * StartDelay, which arms the player, trail, camera and lives. After a crash, Yes begins TrailFix,
 * which respawns the player at the start or at a checkpoint chosen by HasReachedC1/HasReachedC2
 * and resets that section through ResetCheck1/ResetCheck2. No and EndGame clear both flags, so the
 * next respawn goes back to the start. StartingDelay, RegainingLives and FixedColors are shared
 * flags that coordinate these coroutines with Update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartEndAndPause : MonoBehaviour
{
    public CameraOffset cameraOffset;

    public Animator Arrow;

    public Controller controller;
    public ProgressCounter progressCounter;

    /// <summary>
    /// Values copied into progressCounter.CurProg when respawning at checkpoint 1 or 2.
    /// </summary>
    public float CheckPoint1Progress;
    public float CheckPoint2Progress;

    /// <summary>
    /// While FixedColors is set, Update repaints every material here with normalColor each frame.
    /// </summary>
    public Material[] Rigged;
    public Color normalColor;

    public CustomizbleTriggers[] DisableTriggers;

    public GameObject[] Checkpoints;

    public GameObject[] C1ObjectsReenable;
    public GameObject[] C2ObjectsReenable;
    public GameObject[] C1ObjectsDisable;
    public GameObject[] C2ObjectsDisable;
    public GameObject[] StartUpObjectsReenable;
    public GameObject[] StartUpObjectsDisable;

    /// <summary>
    /// Each Animator array is parallel to the string array of the same prefix, so a name array
    /// shorter than its animator array throws on the missing index.
    /// </summary>
    public Animator[] C1ReverseAnimators;
    public Animator[] C2ReverseAnimators;
    public Animator[] C1DisableAnimators;
    public Animator[] C2DisableAnimators;
    public Animator[] StartUpAnimators;

    public string[] C1ReverseAnimationNames;
    public string[] C2ReverseAnimationNames;
    public string[] C1DisableAnimationNames;
    public string[] C2DisableAnimationNames;
    public string[] StartUpAnimationNames;

    public bool HasCompletedLevel;
    
    public bool HasReachedC1;
    public bool HasReachedC2;

    public bool FixedColors;

    public CollisionDetection collisionDetection;
    public Text timer;
    public float Seconds;
    public float ReviveSeconds;
    public GameObject groundChecker; //Used for setting the ground checker to enabled after pause

    /// <summary>
    /// Set by StartDelay and cleared one second after a respawn by SpamFix; while set, Update
    /// ignores start input.
    /// </summary>
    public bool StartingDelay;//Stops sound spam
    private bool RegainingLives;//Keeps one regain running at a time
    public Button Restart;

    void Awake()
    {
        // Halves the current resolution and stays fullscreen, e.g. 1920x1080 becomes 960x540.
        Screen.SetResolution(Screen.currentResolution.width / 2, Screen.currentResolution.height / 2, true);
        Application.targetFrameRate = 200;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Shows the remaining continue seconds that Countdown decrements.
        timer.text = ReviveSeconds.ToString();//Sets the text to the timer
        // Clamps lives at 15, the same ceiling LivesRegain counts up to.
        if (progressCounter.Lives >= 15)
        {
            progressCounter.Lives = 15;
        }
        if (!controller.UseTouch)
        {
            if (!StartingDelay)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
                {
                    StartCoroutine(StartDelay());
                }
            }
        }
        else if (controller.UseTouch == true)
        {
            if (!StartingDelay)
            {
                if (Input.touchCount > 0)
                {
                    // Touch starts only on the first touch's Began phase while the ground checker
                    // reports grounded, so a held finger does not retrigger.
                    if (Input.GetTouch(0).phase == TouchPhase.Began && groundChecker.GetComponent<GroundChecker>().isGrounded) //Prevents bugs from occurring
                    {
                        StartCoroutine(StartDelay());
                    }
                }
            }
        }
        if (!collisionDetection.HasCrashed)//Stops the timer after respawning
        {
            // StopCoroutine with a string only stops coroutines that were started by that same
            // string name.
            StopCoroutine("Countdown");
        }

        if (FixedColors)
        {
            for (int Count = 0; Count < Rigged.Length; Count++)
            {
                Rigged[Count].color = normalColor;
            }
        }
    }

    /// <summary>
    /// Declines the continue: resets the counter to 10, plays the ending transition and clears both
    /// checkpoint flags, so the next TrailFix respawn uses the start path.
    /// </summary>
    public void No()
    {
        ReviveSeconds = 10;
        collisionDetection.continuationScreen.Play("Transition To Ending");
        for (int StartUpObjectsShow = 0; StartUpObjectsShow < StartUpObjectsReenable.Length; StartUpObjectsShow++)
        {
            StartUpObjectsReenable[StartUpObjectsShow].SetActive(true);
        }

        HasReachedC1 = false;
        HasReachedC2 = false;
    }
    public void EndGame()
    {
        HasReachedC1 = false;
        HasReachedC2 = false;
        collisionDetection.continuationScreen.Play("Show Ending Screen Only");
    }

    private void ResetCheck2()
    {
        for (int C2ObjectsShow = 0; C2ObjectsShow < C2ObjectsReenable.Length; C2ObjectsShow++)
        {
            C2ObjectsReenable[C2ObjectsShow].SetActive(true);
        }
        for (int Animations = 0; Animations < C2ReverseAnimators.Length; Animations++)
        {
            C2ReverseAnimators[Animations].Play(C2ReverseAnimationNames[Animations], -1, 0f);
        }
        for (int C2ObjectsHide = 0; C2ObjectsHide < C2ObjectsDisable.Length; C2ObjectsHide++)
        {
            C2ObjectsDisable[C2ObjectsHide].SetActive(false);
        }

        // The C2 disable animators are handled in a coroutine because each needs a delay between
        // playing and being disabled.
        StartCoroutine("DisableDelay");

        for (int C2Triggers = 0; C2Triggers < DisableTriggers.Length; C2Triggers++)
        {
            DisableTriggers[C2Triggers].Lerp = false; //Set to false for respawning
        }
    }
    private void ResetCheck1()
    {
        for (int C1ObjectsShow = 0; C1ObjectsShow < C1ObjectsReenable.Length; C1ObjectsShow++)
        {
            C1ObjectsReenable[C1ObjectsShow].SetActive(true);
        }
        for (int Animations = 0; Animations < C1ReverseAnimators.Length; Animations++)
        {
            C1ReverseAnimators[Animations].Play(C1ReverseAnimationNames[Animations], -1, 0f);
        }
        for (int C1ObjectsHide = 0; C1ObjectsHide < C1ObjectsDisable.Length; C1ObjectsHide++)
        {
            C1ObjectsDisable[C1ObjectsHide].SetActive(false);
        }

        // Each animator is restarted at normalized time 0 and then disabled, which leaves it
        // frozen on that pose.
        for (int Animations = 0; Animations < C1DisableAnimators.Length; Animations++)
        {
            C1DisableAnimators[Animations].Play(C1DisableAnimationNames[Animations], -1, 0f);
            C1DisableAnimators[Animations].enabled = false;//In case this occurs during slow motion the trigger will be activated when the animation is slowed down and the player may land on it wrong
        }
    }
    /// <summary>
    /// Accepts the continue: silences the song, blocks the Restart button, re-enables the ground
    /// checker, stops the trail and hands the respawn to TrailFix.
    /// </summary>
    public void Yes()
    {
        collisionDetection.song.volume = 0;//Resets the volume to 0 (Plays next frame)
        Restart.interactable = false;//Stops animation spam;
        StopCoroutine(StartDelay());

        groundChecker.SetActive(true); //IMPORTANT

        controller.trail.GetComponent<ParticleSystem>().Stop();
        controller.destroyTrailTime = 0.01f;
        Arrow.Play("Tendril Grow");

        StartCoroutine("TrailFix");
    }

    /// <summary>
    /// Waits 0.48 s, then removes one second per second while the player stays crashed; starting
    /// from 10, EndGame runs about 10.48 s later unless HasCrashed is cleared first.
    /// </summary>
    public IEnumerator Countdown()
    {
        yield return new WaitForSeconds(0.48f);

        while (ReviveSeconds > 0 && collisionDetection.HasCrashed)
        {
            yield return new WaitForSeconds(1f);
            ReviveSeconds = ReviveSeconds - 1;

            if (ReviveSeconds == 0)
            {
                EndGame();
            }
        }
    }

    private IEnumerator TrailFix()
    {
        // SpamFix clears StartingDelay one second later, so a new start input is accepted only
        // after that second.
        cameraOffset.SmoothFollow = false;
        StartCoroutine(SpamFix());
        // Each wait yields at least one frame, so the trail is hidden and the respawn happens on
        // later frames.
        yield return new WaitForSeconds(0.00003f);
        HasCompletedLevel = false;
        controller.trail.SetActive(false);
        yield return new WaitForSeconds(0.00003f);
        // With no lives left, nothing is respawned and only the trail and camera changes above
        // take effect.
        if (progressCounter.Lives > 0)
        {
            ReviveSeconds = 10;

            cameraOffset.enabled = true;
            controller.gameObject.transform.rotation = Quaternion.Euler(0,0,0);

            // No checkpoint reached: both sections are reset and the player is placed at the fixed
            // start position with progress 0.
            if (HasReachedC1 == false && HasReachedC2 == false)// Start
            {
                progressCounter.CurProg = 0;
                ResetCheck1();
                ResetCheck2();
                collisionDetection.continuationScreen.Play("Hide Ending Screen");
                collisionDetection.HasCrashed = false;
                controller.timesPressed = 0;
                controller.rotationDirection = 0;
                controller.gameObject.transform.position = new Vector3(0.5f, 0.3f, 0.5f);

                for (int StartUpObjectsShow = 0; StartUpObjectsShow < StartUpObjectsReenable.Length; StartUpObjectsShow++)
                {
                    StartUpObjectsReenable[StartUpObjectsShow].SetActive(true);
                }
                for (int StartUpObjectsHide = 0; StartUpObjectsHide < StartUpObjectsDisable.Length; StartUpObjectsHide++)
                {
                    StartUpObjectsDisable[StartUpObjectsHide].SetActive(false);
                }
                for (int Animations = 0; Animations < StartUpAnimators.Length; Animations++)
                {
                    StartUpAnimators[Animations].Play(StartUpAnimationNames[Animations], -1, 0f);
                }
            }

            // These conditions reduce to checking one flag each; if both flags are set, both
            // blocks run and the checkpoint 2 block, which runs last, decides the final position
            // and progress.
            if (HasReachedC1 == true || (HasReachedC1 == true && HasReachedC2 == false))//Checkpoint 1
            {
                if (ReviveSeconds == 10)
                {
                    collisionDetection.continuationScreen.Play("Hide Ending Screen");
                }
                if (ReviveSeconds < 10)
                {
                    collisionDetection.continuationScreen.Play("Hide Continuation Screen");
                }

                collisionDetection.HasCrashed = false;
                // The checkpoint position is raised by 0.02 on y.
                controller.gameObject.transform.position = new Vector3(Checkpoints[0].transform.position.x, Checkpoints[0].transform.position.y + 0.02f, Checkpoints[0].transform.position.z);
                controller.timesPressed = 0;
                controller.rotationDirection = 0;
                progressCounter.CurProg = CheckPoint1Progress;
                ResetCheck1();
            }
            if (HasReachedC2 == true || (HasReachedC1 == false && HasReachedC2 == true))//Checkpoint 2
            {
                if (ReviveSeconds == 10)
                {
                    collisionDetection.continuationScreen.Play("Hide Ending Screen");
                }
                if (ReviveSeconds < 10)
                {
                    collisionDetection.continuationScreen.Play("Hide Continuation Screen");
                }

                collisionDetection.HasCrashed = false;
                controller.gameObject.transform.position = new Vector3(Checkpoints[1].transform.position.x, Checkpoints[1].transform.position.y + 0.02f, Checkpoints[1].transform.position.z);
                // Checkpoint 2 sets timesPressed 1 and rotationDirection -90 instead of 0 and 0.
                controller.timesPressed = 1;
                controller.rotationDirection = -90;
                progressCounter.CurProg = CheckPoint2Progress;
                ResetCheck2();
            }

            // FixedColors becomes true only when Rigged holds at least one material.
            for (int Count = 0; Count < Rigged.Length; Count++)
            {
                FixedColors = true;
            }
        }
    }
    /// <summary>
    /// Plays each C2 disable animation from the start and disables that animator 0.01 s later; with
    /// three animators this takes at least three such waits in sequence.
    /// </summary>
    private IEnumerator DisableDelay()
    {
        for (int Animations = 0; Animations < C2DisableAnimators.Length; Animations++)
        {
            C2DisableAnimators[Animations].Play(C2DisableAnimationNames[Animations], -1, 0f);
            yield return new WaitForSeconds(0.01f);
            C2DisableAnimators[Animations].enabled = false;
        }
    }
    /// <summary>
    /// Adds one life every Seconds until 15; RegainingLives lets StartDelay start only one of these
    /// at a time.
    /// </summary>
    private IEnumerator LivesRegain()
    {
        RegainingLives = true;
        while (progressCounter.Lives < 15)
        {
            yield return new WaitForSeconds(Seconds);
            progressCounter.Lives = progressCounter.Lives + 1;
            Debug.Log("New Life Added");
        }
        RegainingLives = false;
    }

    private IEnumerator SpamFix()
    {
        yield return new WaitForSeconds(1);
        StartingDelay = false;
    }

    /// <summary>
    /// StartingDelay is set here so Update cannot start this again until SpamFix clears it.
    /// </summary>
    private IEnumerator StartDelay()
    {
        collisionDetection.song.volume = 0; //Resets the volume to 0 (Plays next frame)
        Restart.interactable = true; //Prevents the player from accessing the pause menu to early
        StartingDelay = true;
        collisionDetection.enabled = true;
        controller.destroyTrailTime = controller.moveSpeed;
        cameraOffset.SmoothFollow = true;
        controller.trail.SetActive(true);
        controller.trail.GetComponent<ParticleSystem>().Play();
        // Resets the run's counters, plays the arrow shrink and lets the controller move.
        StartCoroutine(controller.PressDelay());

        collisionDetection.continuationScreen.Play("Hide Cubes");
        ReviveSeconds = 10;
        progressCounter.Crowns = 0;
        progressCounter.Gems = 0;
        Arrow.Play("Tendril Shrink");
        controller.CanMove = true;
        FixedColors = false;
        // Regain starts at 7 lives or fewer; e.g. with 7 lives it starts, and the decrement below
        // leaves 6.
        if (progressCounter.Lives <= 7 && !RegainingLives)
        {
            StartCoroutine("LivesRegain");
        }
        // CanPress and the life cost are applied 0.03 s later, after the frame of the start input.
        yield return new WaitForSeconds(0.03f);
        controller.CanPress = true;
        progressCounter.Lives--;
    }
}
