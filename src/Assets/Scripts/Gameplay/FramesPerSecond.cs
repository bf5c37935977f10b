/*
 * Displays a smoothed frame rate and half the screen's pixel size each frame.
 */
using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
    public UnityEngine.UI.Text UICounter;

    float deltaTime = 0.0f;

    void Update()
    {
        // Moves 10% toward each new unscaled frame time, so changes to timeScale don't affect the
        // reading.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        UICounter.text = 1.0f / deltaTime + "FPS" + "\n" + Screen.width / 2 + " x " + Screen.height / 2;
    }
}
