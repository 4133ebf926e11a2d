using UnityEngine;

/// <summary>
/// A short message that hides itself after the given time.
/// </summary>
public class ToastDialog : MonoBehaviour
{
    public UILabel ContentLabel;

    public void Init(string contents, float time)
    {
        ContentLabel.text = contents;
        CancelInvoke("Hide");
        Invoke("Hide", time);
    }

    private void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
