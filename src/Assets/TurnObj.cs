/*
 * Spins an object about its Y axis between 90 and 0 degrees. Each mouse click, Jump press or Up
 * Arrow press advances a counter that picks the angle.
 */
using UnityEngine;

public class TurnObj : MonoBehaviour
{
    public int Clicks;

    public float RotationValue;

    public Transform objectToRotate;

    void Update()
    {
        // Keeps the X and Z angles and applies RotationValue as Y every frame.
        objectToRotate.transform.rotation = Quaternion.Euler(objectToRotate.transform.eulerAngles.x, RotationValue, objectToRotate.transform.eulerAngles.z);

        if (Input.GetMouseButtonDown(0))
        {
            Clicks++;
        }
        if (Input.GetButtonDown("Jump"))
        {
            Clicks++;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Clicks++;
        }

        // When Clicks reaches 3 it wraps to 1, so the angle set for the next frame is 90 again;
        // two inputs in one frame add two.
        switch (Clicks)
        {
            case 1://Rotates the Menu Books
                RotationValue = 90;
                break;
            case 2:
                RotationValue = 0;
                break;
            case 3:
                Clicks = 1;
                break;
        }
    }
}
