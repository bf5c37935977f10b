/*
 * Ends a run when this trigger touches an object tagged Object. It marks the crash, freezes the
 * trail and shows one of two screens: a revive screen with a countdown if either checkpoint flag
 * on pause is set, or the ending screen. While crashed and with the canvas shown, Update fades the
 * song each frame, keeps the controller locked and lets Space call pause.Yes.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    public Controller controller;
    public Rigidbody rigidbodyComp;
    public bool HasCrashed, ShowScreen;
    public GameObject canvas;
    public Animator continuationScreen, timerFill;
    public AudioSource song;
    public StartEndAndPause pause;

    public void Update()
    {
        if (HasCrashed == true && canvas.activeInHierarchy == true)
        {
            // Volume drops by 1 per second, so a full-volume song is silent after about one
            // second.
            song.volume -= 1.0f * Time.deltaTime;
            controller.CanMove = false;
            controller.CanPress = false;
            if (Input.GetKeyDown(KeyCode.Space))
                pause.Yes();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Object")
        {
            pause.Restart.interactable = true;
            HasCrashed = true;
            // This becomes the delay that Controller passes to Destroy for trail blocks, so blocks
            // scheduled from now on stay up for a long time.
            controller.destroyTrailTime = 9999.0f;
            EndingStatus();
        }
    }

    public void EndingStatus()
    {
        pause.groundChecker.SetActive(false);
        controller.trail.GetComponent<ParticleSystem>().Pause();
        pause.ReviveSeconds = 10.0f;
        if (pause.HasReachedC1 == true || pause.HasReachedC2 == true)
        {
            StartCoroutine(pause.Countdown());
            canvas.SetActive(true);
            continuationScreen.Play("Show Continuation Screen");
            timerFill.enabled = true;
            timerFill.Play("Fill Timer", -1, 0.0f);
        }
        // Both blocks can run. With a checkpoint reached and Lives at 0, the countdown starts
        // first, and then the ending-only animation is played.
        if ((pause.HasReachedC1 == false && pause.HasReachedC2 == false) || pause.progressCounter.Lives == 0)
        {
            canvas.SetActive(true);
            continuationScreen.Play("Show Ending Screen Only");
        }
    }
}
