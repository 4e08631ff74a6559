/// <summary>
/// Whether the race tap is held.
/// </summary>
public enum StateTouch
{
    NoTouch,
    Touch
}
