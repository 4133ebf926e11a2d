using System;

/// <summary>
/// Shows the package that was bought.
/// </summary>
public class BuyItemObject : Dialog {
    public UILabel PackageNameLabel;

    /// <summary>
    /// objects: the PackageData bought.
    /// </summary>
    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        base.OpenDialog(Close, Yes, No, objects);

        PackageNameLabel.text = ((PackageData)objects[0]).packageName;
    }
}
