/*
 * A configurable trigger volume: each boolean turns on one effect that runs when a collider
 * enters. The player-specific effects check the Player tag, while the environment, turn and
 * checkpoint effects run for any collider. The effects write into Controller (speed, turns,
 * input), StartEndAndPause (checkpoint and completion flags), ProgressCounter (gem and crown
 * counts), CollisionDetection, CameraOffset, render settings, audio and animators. Timed effects
 * run as coroutines: the colour fade lasts one second, delayed enables come 0.5 s apart, and turn
 * triggers hold Controller.Instance on for 0.04 s. Several flags can be set on one trigger, and
 * they run in the order written.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomizbleTriggers : MonoBehaviour
{
    public bool Music, Clip, Animation, SetAnimatorBoolean, Enable, UseDelay, Disable, End, Finish, AddGems, AddCrowns, ChangeCol, ChangeSkyColor, ChangeFogColor;
    public bool Turn1, Turn2, Complete, JumpPad, SpeedPad, Reset, ChangeCameraFieldOfView, LeftTurn, StraightTurn;
    /// <summary>
    /// Set by ChangeCol and cleared by HaltLerp one second later. While it is true, Update fades
    /// the listed materials toward newColor.
    /// </summary>
    [HideInInspector]
    public bool Lerp;
    public CameraOffset cameraOffset;
    public AudioSource[] Sound;
    public AudioClip[] Songs;
    public Animator[] Animators;
    public string[] AnimationNames;
    public Animator[] LevelSpecificAnimatorStates;
    public string[] BooleanNames;
    public ProgressCounter counter;
    public StartEndAndPause start;
    public float JumpForce, SpeedBoost, FieldOfView, SpeedReset;
    public GameObject[] EnableObjects, DisableObjects;
    public Material[] MaterialsToChangeColor;
    public Color newColor;
    public Color SkyColor;
    public Color AmbientColor;
    public Color FogColor;
    public Controller controller;
    public CollisionDetection collisionDetection;
    public GameObject groundChecker;
    public Camera mainCamera;
 
    /// <summary>
    /// The ground checker is found by tag at startup, so Finish needs an active object with that
    /// tag present when the scene starts.
    /// </summary>
    void Start() => groundChecker = GameObject.FindGameObjectWithTag("Ground Checker");

    void Update()
    {
        if(Lerp == true)
        {
            // Each frame closes 5 × deltaTime of the remaining gap, about 8% at 60 fps. After the
            // one-second window a colour has moved about 99% of the way, not all of it. The writes
            // go to the material objects, so every renderer that shares them changes.
            for(int counterIndex = 0; counterIndex < MaterialsToChangeColor.Length; counterIndex ++)
                MaterialsToChangeColor[counterIndex].color = Color.Lerp(MaterialsToChangeColor[counterIndex].color, newColor, 5.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Runs each physics step while a collider stays inside, with no tag check. For a jump pad it
    /// keeps the collision object off and trail spawning stopped, and it keeps reapplying the sky
    /// colour.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (JumpPad == true)
        {
            collisionDetection.gameObject.SetActive(false);
            controller.Instance = false;
        }
        if (ChangeSkyColor == true)
        {
            mainCamera.clearFlags = CameraClearFlags.SolidColor;
            mainCamera.backgroundColor = SkyColor;
            RenderSettings.ambientSkyColor = AmbientColor;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (ChangeFogColor == true)
            RenderSettings.fogColor = FogColor;
        // The FieldOfView value sets the camera's far clip distance, not its view angle.
        if (ChangeCameraFieldOfView == true)
            mainCamera.farClipPlane = FieldOfView;
        if (ChangeSkyColor == true)
        {
            mainCamera.clearFlags = CameraClearFlags.SolidColor;
            mainCamera.backgroundColor = SkyColor;
            RenderSettings.ambientSkyColor = AmbientColor;
        }
        if (Reset == true)
        {
            controller.moveSpeed = SpeedReset;
        }
        // A forced turn: timesPressed 1 makes Controller yaw -90 and 0 makes it yaw 0. Setting
        // Instance true spawns trail cubes until AutoCornerFix clears it 0.04 s later.
        if (LeftTurn == true)
        {
            controller.timesPressed = 1;
            controller.Instance = true;
            StartCoroutine(AutoCornerFix());
        }
        if (StraightTurn == true)
        {
            controller.timesPressed = 0;
            controller.Instance = true;
            StartCoroutine(AutoCornerFix());
        }
        // Turn1 sets C1, and Turn2 clears C1 and sets C2, so these triggers leave at most one flag
        // set. CollisionDetection offers a revive when either flag is set.
        if (Turn1 == true)
        {
            start.HasReachedC1 = true;
        }

        if (Turn2 == true)
        {
            start.HasReachedC1 = false;
            start.HasReachedC2 = true;
        }

        if (other.tag == "Player")
        {
            if (Music == true)
                for(int counterIndex = 0; counterIndex < Sound.Length; counterIndex++)
                {
                    Sound[counterIndex].volume = 1;
                    Sound[counterIndex].Play();
                    if (Clip == true)
                    {
                        Sound[counterIndex].clip = Songs[counterIndex];
                        Sound[counterIndex].Play();
                    }
                }
            if (Animation == true)
            {
                for (int counterIndex = 0; counterIndex < Animators.Length; counterIndex++)
                    Animators[counterIndex].enabled = true;
                // AnimationNames drives Animators by the same index, so it must not be longer than
                // Animators. Animators beyond its length are only enabled. Each one plays from
                // time 0 on layer 0.
                for (int counterIndex = 0; counterIndex < AnimationNames.Length; counterIndex++)
                {
                    Animators[counterIndex].Play(AnimationNames[counterIndex], 0, 0);
                }
            }
            if (JumpPad == true)
            {
                // JumpForce is scaled by 100 and applied once as a default-mode force. The
                // collision object is turned off so the jump can't register as a crash, and
                // GroundChecker turns it back on once grounded.
                controller.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpForce * 100);
                collisionDetection.gameObject.SetActive(false);
                controller.Instance = false;
            }
            if (SpeedPad == true)
            {
                controller.moveSpeed += SpeedBoost;
            }
            if (SetAnimatorBoolean == true)
            {
                for(int counterIndex = 0; counterIndex < LevelSpecificAnimatorStates.Length; counterIndex ++)
                    LevelSpecificAnimatorStates[counterIndex].SetBool(BooleanNames[counterIndex], true);
            }
            if (Enable == true)
            {
                if (UseDelay == false)
                {
                    for(int counterIndex = 0; counterIndex < EnableObjects.Length; counterIndex ++)
                        EnableObjects[counterIndex].SetActive(true);
                }
                else if (UseDelay == true)
                    StartCoroutine(Delay());
            }
            if (Disable == true)
            {
                // DisableObjects are turned off by DisableFix after a 0.01 s wait rather than in
                // this call.
                StartCoroutine("DisableFix");
            }
            if (ChangeCol == true)
            {
                Lerp = true;
                StartCoroutine(HaltLerp());
            }
            if (AddCrowns == true)
            {
                counter.Crowns++;
            }
            if (AddGems == true)
            {
                counter.Gems++;
            }
            // Ends the level the same way a crash does: the collision object comes back on, the
            // camera stops following and the end screens show. HasCrashed is set so
            // CollisionDetection.Update fades the song and locks input.
            if (End == true)
            {
                collisionDetection.gameObject.SetActive(true);
                cameraOffset.enabled = false;
                collisionDetection.EndingStatus();
                collisionDetection.HasCrashed = true;
            }
            if (Complete == true)
            {
                start.EndGame();
                controller.CanPress = false;
                controller.CanMove = false;
            }
            // timesPressed 3 makes Controller's switch hold a -45 yaw. The camera stops following
            // and presses are blocked, while CanMove stays true so the player keeps moving.
            if(Finish == true)
            {
                groundChecker.SetActive(false);
                cameraOffset.enabled = false;
                controller.CanPress = false;
                controller.rotationDirection = -45;
                controller.timesPressed = 3;
                start.HasCompletedLevel = true;
            }
        }
    }

    IEnumerator DisableFix()
    {
        yield return new WaitForSeconds(0.01f);
        for (int counterIndex = 0; counterIndex < DisableObjects.Length; counterIndex ++)
            DisableObjects[counterIndex].SetActive(false);
    }

    IEnumerator AutoCornerFix()
    {
        // 0.04 s of Instance spawns about two or three frames of trail cubes at 60 fps.
        yield return new WaitForSeconds(0.04f);
        controller.Instance = false;
    }

    IEnumerator HaltLerp()
    {
        yield return new WaitForSeconds(1.0f);
        Lerp = false;
    }

    /// <summary>
    /// Enables objects one at a time in array order, 0.5 s apart. For example, three objects appear
    /// at 0, 0.5 and 1.0 s.
    /// </summary>
    IEnumerator Delay()
    {
        int counterIndex = 0;
        while (counterIndex < EnableObjects.Length)
        {
            EnableObjects[counterIndex].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            counterIndex ++;
        }
    }
}
