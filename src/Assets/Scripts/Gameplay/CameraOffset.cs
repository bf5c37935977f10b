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
        bool follow = true;
        if (SmoothFollow == !follow)
        {
            transform.position = player.transform.position + offset;
        }
        else if (SmoothFollow == follow)
        {
            transform.position = Vector3.Lerp(transform.position, player.transform.position + offset, smoothSpeed * Time.deltaTime);
        }
    }
}
