/*
 * Moves the player along its local right axis, turns it on input and leaves a trail of cube
 * copies. Each press increments timesPressed and restarts FixTurns, which holds Instance true for
 * 0.05 s, and CreateInstance spawns cubes on each frame that Instance is true. The switch maps
 * timesPressed to a yaw, so successive presses alternate between 0 and -90 degrees. Every frame
 * all objects tagged Trail Block get a delayed Destroy unless InEditorMode is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Controller : MonoBehaviour
{
    public float rotationDirection;
    public float moveSpeed;
    public float destroyTrailTime;
    public bool CanPress, CanMove, Instance;
    public GameObject trail;
    GameObject cube;
    public GameObject[] trailBlocks;
    public bool InEditorMode, UseTouch;
    public int timesPressed;
    public Material playerMaterial;

    void Update()
    {
        if (Instance == true)
            CreateInstance();
        trailBlocks = GameObject.FindGameObjectsWithTag("Trail Block");
        var main = trail.GetComponent<ParticleSystem>().main;
        // Trail particles simulate at half the move speed, for example moveSpeed 12 gives
        // simulationSpeed 6.
        main.simulationSpeed = moveSpeed / 2.0f;
        if (InEditorMode == false)
            for(int indexCounter = 0; indexCounter < trailBlocks.Length; indexCounter++)
                Destroy(trailBlocks[indexCounter], destroyTrailTime);

        if (CanMove == true)
            transform.position += (transform.right * moveSpeed) * Time.deltaTime;

        // The yaw comes from the previous frame's switch result, so a press shows up one frame
        // later.
        transform.rotation = Quaternion.Euler(0.0f, rotationDirection, 0.0f);
        if (UseTouch == false)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
                if (CanPress == true)
                {
                    timesPressed++;
                    StopCoroutine("FixTurns");
                    StartCoroutine("FixTurns");
                }
        }
        else if (UseTouch == true)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    if (CanPress == true)
                    {
                        timesPressed++;
                        StopCoroutine("FixTurns");
                        StartCoroutine("FixTurns");
                    }
            }
        }
        // Value 1 gives -90. Value 2 resets the count to 0, and the next frame's case 0 sets yaw
        // 0. Value 3 is only set from outside, for the -45 finish heading, and presses move it on
        // to 4, which no case handles.
        switch (timesPressed)
        {
            case 0:
                rotationDirection = 0.0f;
                break;
            case 1:
                rotationDirection = -90;
                break;
            case 2:
                timesPressed = 0;
                break;
            case 3:
                rotationDirection = -45;
                break;
        }
    }

    void CreateInstance()
    {
        // The cube takes the player's position, scale and material, with its collider off so it
        // raises no trigger events, and it is tagged so Update finds it and destroys it.
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = transform.position;
        cube.GetComponent<Renderer>().material = playerMaterial;
        cube.GetComponent<BoxCollider>().enabled = false;
        cube.transform.localScale = transform.localScale;
        cube.tag = "Trail Block";
        Instantiate(cube, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// When started as a coroutine, it re-enables input after a 0.1 s wait.
    /// </summary>
    public IEnumerator PressDelay()
    {
        yield return new WaitForSeconds(0.1f);
        CanPress = true;
    }

    IEnumerator FixTurns()
    {
        Instance = true;
        yield return new WaitForSeconds(0.05f);
        Instance = false;
    }
}
