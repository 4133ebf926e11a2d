using UnityEngine;

/// <summary>
/// Tells of a reached achievement and hides itself after the given time.
/// </summary>
public class ToastAchievementDialog : MonoBehaviour
{
    public UILabel NameLabel;

    public void Init(AchievementData data, float time)
    {
        NameLabel.text = data.Name;
        CancelInvoke("Hide");
        Invoke("Hide", time);
    }

    private void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
