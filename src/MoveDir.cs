/// <summary>
/// The race car's heading. Forward (along -x) comes first, so a new car starts heading the way
/// Run launches it.
/// </summary>
public enum MoveDir
{
    Forward,
    Right
}
