/// <summary>
/// What a weapon is doing, kept in its data's weaponAction.
/// </summary>
public static class ActionTypeConst
{
    public const int IDLE = 0;
    public const int SHOOT = 1;
    public const int LOAD = 2;
}
