using System;
using UnityEngine;

/// <summary>
/// The lottery wheel: turns by an angle over a time, then calls back.
/// </summary>
public class TurnTableControl : MonoBehaviour
{
    public float CurrentAngel;

    private float startAngel;
    private float turnAngel;
    private float turnTime;
    private float passTime;
    private Action onDone;

    public void StartTurn(float angel, float time, Action done)
    {
        startAngel = CurrentAngel;
        turnAngel = angel;
        turnTime = time;
        passTime = 0;
        onDone = done;
    }

    void Update()
    {
        if (onDone == null)
        {
            return;
        }
        passTime += Time.deltaTime;
        float t = Mathf.Clamp01(passTime / turnTime);
        // Slows down towards the end, as a wheel does.
        CurrentAngel = Mathf.Repeat(startAngel + turnAngel * (1 - (1 - t) * (1 - t)), 360f);
        transform.localEulerAngles = new Vector3(0, 0, -CurrentAngel);
        if (t >= 1)
        {
            Action done = onDone;
            onDone = null;
            done();
        }
    }
}
