//商店武器页签状态
public enum ButtonState
{
    /// <summary>
    /// None is the enum's zero value, so a field of this type that is never assigned holds None.
    /// </summary>
    None,
    Left,
    Center,
    Right
}
