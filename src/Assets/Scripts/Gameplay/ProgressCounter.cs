/*
 * Advances level progress while the player can move, scales a bar to match and rewrites the gem,
 * crown, lives and progress texts every frame. Escape loads the Credits scene after a one-second
 * fade. It only does so on the end screen, with no checkpoint flag set, the controller disabled
 * and some progress made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ProgressCounter : MonoBehaviour
{
    public Controller controller;
    public Text GemCounterDisplay, CrownCoutnerDisplay, LivesDisplay, GPauseDisplay, CPauseDisplay, ProgressDisplay;
    public int Gems, Crowns, MaxGems = 8, Lives;
    public float MaxProg, CurProg;
    public GameObject ProgressBar;
    public float progressSpeed;
    public Animator fader;
    public StartEndAndPause start;

    void Update()
    {
        if (CurProg != 0.0f && start.collisionDetection.canvas.activeInHierarchy == true && start.HasReachedC1 == false && start.HasReachedC2 == false && Input.GetKeyDown(KeyCode.Escape) && controller.enabled == false)
        {
            StartCoroutine("ShowCredits");
        }
        // The bar's x scale is the clamped fraction, for example CurProg 45 of MaxProg 100 gives
        // 0.45.
        SetProgress(CurProg / MaxProg);

        // The cap runs before this frame's increment, so CurProg can read slightly above MaxProg
        // until the next frame. The bar clamps it and the text rounds it.
        if(CurProg >= MaxProg)
        {
            CurProg = MaxProg;
        }

        if (controller.CanMove == true)
            CurProg += progressSpeed * Time.deltaTime;
        ProgressDisplay.text = "Level Progress: " + string.Format("{0:0}", CurProg) + "%" ;
        GemCounterDisplay.text = Gems + "/" + MaxGems;
        CrownCoutnerDisplay.text = Crowns + "/3";
        LivesDisplay.text = Lives + "/15";
        GPauseDisplay.text = Gems + "/" + MaxGems;
        CPauseDisplay.text = Crowns + "/3";
    }

    void SetProgress(float fraction) { ProgressBar.transform.localScale = new Vector3(Mathf.Clamp(fraction, 0f, 1f), ProgressBar.transform.localScale.y, ProgressBar.transform.localScale.z); }

    IEnumerator ShowCredits()
    {
        fader.enabled = true;
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("Credits");
    }
}
