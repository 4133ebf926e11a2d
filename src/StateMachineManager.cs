/// <summary>
/// States of a weapon's state machine.
/// </summary>
public static class StateMachineManager
{
    public const int IDLE = 0;
    public const int SHOOTING = 1;
    public const int WAITING_SHOOT = 2;
    public const int LOADING = 3;
    public const int LOAD_AMMO = 4;
    public const int EXAMINE_AMMO = 5;
    public const int CHECK_BULLET = 6;
    public const int LOCKING = 7;
}
