using System;

/// <summary>
/// Number parsing and rounding that never throw.
/// </summary>
public static class TryParseExtension
{
    /// <summary>
    /// The string as an int, or 0 when it is not one.
    /// </summary>
    public static int TryParseInt(this string str)
    {
        int value;
        if (int.TryParse(str, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// 保留几位小数: rounded to digits places, e.g. 0.35999998 with 2 gives 0.36.
    /// </summary>
    public static float GetFloat(this float value, int digits)
    {
        return (float)Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }
}
