using System;
using Dorvotra.UI;

/// <summary>
/// Sells a full hunting pass (energy back to 15) for coins two. Yes answers only after the
/// purchase; a shortfall opens the gold shop instead.
/// </summary>
public class HuntingPassDialog : Dialog
{
    public const int Price = 10;

    public UILabel priceLabel;

    public override void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        base.OpenDialog(Close, Yes, No, objects);
        priceLabel.text = Price.ToString();
    }

    public override void ClickYes()
    {
        int result = PlayerDataManager.UseCoinsTwo(Price);
        if (result < 0)
        {
            CloseDialog();
            SingletonUnity<UIManager>.Instance.GoNext("UIGoldMenu", -result);
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryBuyJumpEvent, "gold", "hunting_pass");
            return;
        }
        PlayerDataManager.AddEnergy(PlayerDataManager.MaxEnergy - PlayerDataManager.GetPlayerEnergy());
        base.ClickYes();
    }
}
