/*
 * Spins each listed transform every frame by X, Y and Z degrees per second about its own local
 * axes.
 */
using UnityEngine;

public class MillBladeRotation : MonoBehaviour
{
    public Transform[] millBlades;
    public float X, Y, Z;

    void Update()
    {
        for(int indexCounter = 0; indexCounter < millBlades.Length; indexCounter ++)
            millBlades[indexCounter].transform.Rotate(X * Time.deltaTime, Y * Time.deltaTime, Z * Time.deltaTime);
    }
}
