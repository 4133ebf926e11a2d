/*
 * Fades the renderer's tint alpha down from beginTintAlpha at fadeSpeed per second. It also gives
 * the object a random extra rotation each time it is enabled.
 */
using UnityEngine;

public class MaterialAlphaFader : MonoBehaviour
{
    public float fadeSpeed = 1f;

    public Color myColor;

    public float beginTintAlpha = 0.5f;

    private float alpha;

    public float rotationMaxX;

    public float rotationMaxY = 360f;

    public float rotationMaxZ;

    private void OnEnable()
    {
        alpha = beginTintAlpha;
        float x = Random.Range(-rotationMaxX, rotationMaxX);
        float y = Random.Range(-rotationMaxY, rotationMaxY);
        float z = Random.Range(-rotationMaxZ, rotationMaxZ);
        // Rotate adds to the current rotation, so repeated enables accumulate turns.
        transform.Rotate(x, y, z);
    }

    private void Start()
    {
    }

    private void Update()
    {
        alpha -= Time.deltaTime * fadeSpeed;
        // With the defaults, alpha drops from 0.5 to 0 after 0.5 s and keeps decreasing. Reading
        // material gives this renderer its own material instance.
        GetComponent<Renderer>().material.SetColor("_TintColor", new Color(myColor.r, myColor.g, myColor.b, alpha));
    }
}
