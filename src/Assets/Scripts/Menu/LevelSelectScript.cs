/*
 * Drives a level-select menu. The arrow buttons call DetermineID, which steps IDNumber, plays that
 * level's camera and background animations, swaps the active profile and light, and fades to that
 * level's song. Every frame a parent transform eases toward the position for the current level,
 * the islands bob, and the name, outlines and prompt are restyled from ColorHex. Positions, the
 * three animation-name arrays, Profiles, Lights, ColorHex, LevelNames and Songs are all indexed by
 * IDNumber, so each needs an entry for every level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectScript : MonoBehaviour
{
    public int IDNumber, MaxArrayNumber;
    public Animator Camera, Backgrounds, Audio;
    public string[] CameraAnimationName, BackgroundAnimationNames, ReverseAnimationNames;
    public Transform LerpParent;
    public Transform[] Islands;
    public Vector3[] Positions;
    public GameObject[] Profiles, Lights;
    public float PingPongSpeed;
    public float LerpSpeed;
    public Text LevelName, SelectPrompt;
    public Text[] ColorChangingFont;
    public Font Caviar, Pixel;
    public Image[] Outlines;
    public string[] ColorHex, LevelNames;
    public Button Left, Right;
    public AudioClip[] Songs;
    public AudioSource audioPlayer;
    Color newColor;

    void Start()
    {
        Audio.Play("Volume Fade In");
    }

    void Update()
    {
        // Each frame the parent covers LerpSpeed × deltaTime of the remaining way. Slerp blends
        // both direction and length measured from the world origin, so the path curves rather than
        // running in a straight line.
        LerpParent.transform.position = Vector3.Slerp(LerpParent.position, Positions[IDNumber], LerpSpeed * Time.deltaTime);
        for (int indexCounter = 0; indexCounter < Islands.Length; indexCounter++)
        {
            // Only y changes: every island gets the same height, moving between 0 and 0.1 at a
            // rate set by PingPongSpeed, and its own y is replaced.
            Islands[indexCounter].transform.position = new Vector3(Islands[indexCounter].position.x, Mathf.PingPong(PingPongSpeed* Time.time, 0.1f), Islands[indexCounter].position.z);
        }
        DetermineTextStyle();
    }

    /// <summary>
    /// Nothing here clamps IDNumber; the button states set below are what stop it from leaving 0 to
    /// MaxArrayNumber.
    /// </summary>
    public void DetermineID(bool add)
    {
        if (add == false)
        {
            IDNumber--;
            Camera.Play(CameraAnimationName[IDNumber], -1, 0.0f);
            Backgrounds.Play(ReverseAnimationNames[IDNumber], -1, 0.0f);
            StartCoroutine("FadeDecision");            
            // Index plus one is the level just left.
            Profiles[IDNumber + 1].SetActive(false);
            Profiles[IDNumber].SetActive(true);

            Lights[IDNumber + 1].SetActive(false);
            Lights[IDNumber].SetActive(true);
        }
        else if (add == true)
        {
            IDNumber++;
            Camera.Play(CameraAnimationName[IDNumber], -1, 0.0f);
            Backgrounds.Play(BackgroundAnimationNames[IDNumber], -1, 0.0f);
            Profiles[IDNumber].SetActive(true);
            Profiles[IDNumber - 1].SetActive(false);
            Lights[IDNumber].SetActive(true);
            Lights[IDNumber -1].SetActive(false);
            StartCoroutine("FadeDecision");            
        }
        // In the middle of the range both buttons work, at MaxArrayNumber only Left works, and at
        // 0 only Right works. For example, with MaxArrayNumber 2, stepping from 1 to 2 disables
        // Right.
        if (IDNumber < MaxArrayNumber && IDNumber > 0)
        {
            Right.interactable = true;
            Left.interactable = true;
        }
        if (IDNumber == MaxArrayNumber)
        {
            Right.interactable = false;
            Left.interactable = true;
        }
        if (IDNumber == 0)
        {
            Right.interactable = true;
            Left.interactable = false;
        }
    }

    void DetermineTextStyle()
    {
        // Levels 0 and 1 get the regular style and level 2 gets the pixel style. Any other ID
        // keeps whatever style was last applied.
        switch (IDNumber)
        {
            case 0:
                RegularText();
                break;
            case 1:
                RegularText();
                break;
            case 2:
                SilentText();
                break;
        }
    }

    /// <summary>
    /// Called every frame. The styling happens inside the outline loop, so with no outlines nothing
    /// is recoloured, and a hex string that fails to parse also leaves everything unchanged.
    /// </summary>
    void RegularText()
    {
        LevelName.fontSize = 50;
        LevelName.font = Caviar;
        for(int indexCounter = 0; indexCounter < Outlines.Length; indexCounter++)
        {
            // The same hex string both sets the colour and goes into the rich-text color tag, so
            // it must be a form that both accept, such as #RRGGBB.
            if (ColorUtility.TryParseHtmlString(ColorHex[IDNumber], out newColor))
            {
                LevelName.text = "<color=" + ColorHex[IDNumber] + ">" + LevelNames[IDNumber] + "</color>";
                Outlines[indexCounter].color = newColor;
                SelectPrompt.color = newColor;
                ColorChangingFont[0].color = newColor;
                ColorChangingFont[1].color = newColor;
            }
        }
    }

    /// <summary>
    /// RegularText resets only LevelName's font and size, so the two ColorChangingFont texts keep
    /// the pixel font and size 20 once this runs.
    /// </summary>
    void SilentText()
    {
        LevelName.fontSize = 20;
        LevelName.font = Pixel;
        ColorChangingFont[0].font = Pixel;
        ColorChangingFont[1].font = Pixel;
        ColorChangingFont[0].fontSize = 20;
        ColorChangingFont[1].fontSize = 20;
        for (int indexCounter = 0; indexCounter < Outlines.Length; indexCounter++)
        {
            if (ColorUtility.TryParseHtmlString(ColorHex[IDNumber], out newColor))
            {
                LevelName.text = "<color=" + ColorHex[IDNumber] + ">" + LevelNames[IDNumber] + "</color>";
                Outlines[indexCounter].color = newColor;
                SelectPrompt.color = newColor;
                ColorChangingFont[0].color = newColor;
                ColorChangingFont[1].color = newColor;
            }
        }
    }

    IEnumerator FadeDecision()
    {
        Audio.Play("Volume Fade Out");
        // The wait is the number of clips in layer 0's current state, not a clip duration: one
        // clip gives a 1 s wait. Songs is read after the wait, so quick repeated presses each end
        // on the latest level's song.
        yield return new WaitForSeconds(Audio.GetCurrentAnimatorClipInfo(0).Length);
        audioPlayer.clip = Songs[IDNumber];
        Audio.Play("Volume Fade In");
        audioPlayer.Play();
    }
}
