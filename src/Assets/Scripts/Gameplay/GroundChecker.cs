/*
 * Tracks whether the player overlaps ground-tagged colliders and ties the trail and input to that.
 * Being grounded plays the trail and turns the collision object back on. Leaving the ground pauses
 * the trail and, while the player is moving, blocks presses. Stay re-enables presses on each
 * physics step while moving, so input returns on landing.
 */
using UnityEngine;

public class GroundChecker : MonoBehaviour
{
    public Controller controller;
    public bool isGrounded;
    public GameObject collisionDetection;

    void Update()
    {
        if (isGrounded == false)
        {
            controller.trail.GetComponent<ParticleSystem>().Pause();
        }
        else if (isGrounded == true)
        {
            controller.trail.GetComponent<ParticleSystem>().Play();
            collisionDetection.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ground" == true && controller.CanMove == true) { isGrounded = true; controller.trail.SetActive(true); 
            if (controller.CanMove == false)
                controller.trail.SetActive(false);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Ground" == true) 
        {
            isGrounded = true;
            if (controller.CanMove == true)
                controller.CanPress = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ground" == true)
        {
            // Leaving any one ground collider clears isGrounded even if another still overlaps.
            // The next Stay from the remaining one sets it back.
            isGrounded = false; controller.trail.GetComponent<ParticleSystem>().Pause();
            if (controller.CanMove == true)
                controller.CanPress = false;
        }
    }
}
