/*
 * Gives a pooled physics object one random push and spin each time it is enabled. OnEnable only
 * raises a flag, and the first Update after it makes the Rigidbody dynamic and applies force and
 * torque once. OnDisable zeroes the velocity and makes the body kinematic again, so the next use
 * starts at rest.
 */
using UnityEngine;

public class BulletsForces : MonoBehaviour
{
    public bool relativeForce = true;

    /// <summary>
    /// Each force component is picked uniformly between value minus deviation and value plus
    /// deviation; the x defaults give 100 to 300.
    /// </summary>
    public float x = 200f;

    public float xDeviation = 100f;

    public float y = 50f;

    public float yDeviation = 100f;

    public float z;

    public float zDeviation = 50f;

    public bool relativeTorque = true;

    /// <summary>
    /// Multiplies each sampled torque component: with xRot 100 ± 100, the x torque falls between 0
    /// and 20000. zRot and zRotDeviation default to 0, so there is no z spin unless they are set.
    /// </summary>
    public float torqueScale = 100f;

    public float xRot = 100f;

    public float xRotDeviation = 100f;

    public float yRot = 100f;

    public float yRotDeviation = 100f;

    public float zRot;

    public float zRotDeviation;

    private bool isStart;

    private void OnEnable()
    {
        isStart = true;
    }

    private void OnDisable()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    private void Update()
    {
        if (isStart)
        {
            isStart = false;
            GetComponent<Rigidbody>().isKinematic = false;
            if (relativeForce)
            {
                // AddRelativeForce works along the body's local axes and AddForce along world
                // axes. Both use the default force mode for this single call.
                GetComponent<Rigidbody>().AddRelativeForce(Random.Range(x - xDeviation, x + xDeviation), Random.Range(y - yDeviation, y + yDeviation), Random.Range(z - zDeviation, z + zDeviation));
            }
            else
            {
                GetComponent<Rigidbody>().AddForce(Random.Range(x - xDeviation, x + xDeviation), Random.Range(y - yDeviation, y + yDeviation), Random.Range(z - zDeviation, z + zDeviation));
            }
            if (relativeTorque)
            {
                GetComponent<Rigidbody>().AddRelativeTorque(Random.Range(xRot - xRotDeviation, xRot + xRotDeviation) * torqueScale, Random.Range(yRot - yRotDeviation, yRot + yRotDeviation) * torqueScale, Random.Range(zRot - zRotDeviation, zRot + zRotDeviation) * torqueScale);
            }
            else
            {
                GetComponent<Rigidbody>().AddTorque(Random.Range(xRot - xRotDeviation, xRot + xRotDeviation) * torqueScale, Random.Range(yRot - yRotDeviation, yRot + yRotDeviation) * torqueScale, Random.Range(zRot - zRotDeviation, zRot + zRotDeviation) * torqueScale);
            }
        }
    }
}
