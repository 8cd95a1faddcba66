/// <summary>
/// Names the control inputs: movement, engine and speed steps, turning, weapon fire and weapon
/// switching.
/// </summary>
public enum ActionCode
{
    SlowTransform,
    ForwardPressed,
    BackPressed,
    LeftPressed,
    RightPressed,
    EngineUpSpeedPressed,
    EngineDownSpeedPressed,
    SpeedUpPressed,
    SpeedDownPressed,
    TurnRightPressed,
    TurnLeftPressed,
    WeaponFire,
    WeaponSwitchDown,
    WeaponSwitchUp
}
