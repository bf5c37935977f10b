/*
 * Keeps this object at the offset from the player that it had at startup. It runs in LateUpdate,
 * after the Update calls in which the player moves each frame.
 */
using UnityEngine;

public class CameraOffset : MonoBehaviour
{
    public GameObject player;
    public bool SmoothFollow;
    Vector3 offset;
    public float smoothSpeed = 10.0f;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    void LateUpdate()
    {
        if (SmoothFollow == false)
        {
            transform.position = player.transform.position + offset;
        }
        else if (SmoothFollow == true)
        {
            // The smoothing factor is smoothSpeed times the frame time, for example 10 × 0.016 ≈
            // 0.16 of the remaining gap per frame. Lerp clamps the factor at 1, so a long frame
            // snaps straight to the target.
            transform.position = Vector3.Lerp(transform.position, player.transform.position + offset, smoothSpeed * Time.deltaTime);
        }
    }
}
