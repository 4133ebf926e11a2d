/*
 * Puts this object on layer 0, Unity's Default layer, at Start and again on every enable.
 */
using UnityEngine;

public class ChangeLayer : MonoBehaviour
{
    private void Start()
    {
        if (gameObject.layer != 0)
        {
            gameObject.layer = 0;
        }
    }

    private void OnEnable()
    {
        if (gameObject.layer != 0)
        {
            gameObject.layer = 0;
        }
    }

    private void Update()
    {
    }
}
