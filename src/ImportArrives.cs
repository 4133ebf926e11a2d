using System;

/// <summary>
/// Tells that a timed weapon upgrade has arrived: the weapon and the upgrade.
/// </summary>
public class ImportArrives : Dialog {
    public UILabel WeaponNameLabel;
    public UILabel UpgradeLabel;

    /// <summary>
    /// objects: the arrived ImportUpdateManager.UpdateWeaponInfo.
    /// </summary>
    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects) {
        base.OpenDialog(Close, Yes, No, objects);

        ImportUpdateManager.UpdateWeaponInfo info = (ImportUpdateManager.UpdateWeaponInfo)objects[0];
        WeaponNameLabel.text = info.TableName;
        // Index is the upgrade type less one, as the weapon tables count them.
        UpgradeLabel.text = ((WeaponData.WeaponDataType)(info.Index + 1)).ToString().Replace("Upgrade", " Upgrade");
    }
}
