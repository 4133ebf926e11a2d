using System;

/// <summary>
/// Offers a package; yes buys it through the store.
/// </summary>
public class SpecialOfferDialog : Dialog {
    public UILabel PackageNameLabel;

    private PackageData package;

    /// <summary>
    /// objects: the PackageData offered.
    /// </summary>
    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        base.OpenDialog(Close, Yes, No, objects);

        package = (PackageData)objects[0];
        PackageNameLabel.text = package.packageName;
    }

    /// <summary>
    /// Closes first, so the store's paid answer can open the bought package's dialog.
    /// </summary>
    public override void ClickYes() {
        base.ClickYes();
        SingletonDontDestoryUnity<GameManger>.Instance.Purchase(Array.IndexOf(PlayerDataManager.IapItem, package.packageName));
    }
}
