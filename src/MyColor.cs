using UnityEngine;

/// <summary>
/// Colours of the UI text.
/// </summary>
public static class MyColor
{
    public static Color black = new Color(0.1f, 0.1f, 0.1f);
}
