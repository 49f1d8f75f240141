// Small number helpers of the battle and shop code.
using System;

public static class MathHelper
{
    /// <summary>
    /// Rounds to the nearest whole number, halves away from zero (2.5 gives 3, -2.5 gives -3).
    /// </summary>
    public static int MidpointRounding(float value)
    {
        return (int)Math.Round(value, MidpointRounding_AwayFromZero);
    }

    public static int MidpointRounding(double value)
    {
        return (int)Math.Round(value, MidpointRounding_AwayFromZero);
    }

    public static int MidpointRounding(int value)
    {
        return value;
    }

    private const System.MidpointRounding MidpointRounding_AwayFromZero = System.MidpointRounding.AwayFromZero;

    /// <summary>
    /// Damage and the like never drop below 1.
    /// </summary>
    public static void KeepGreaterOne(ref float value)
    {
        if (value < 1f)
        {
            value = 1f;
        }
    }

    public static void KeepGreaterOne(ref int value)
    {
        if (value < 1)
        {
            value = 1;
        }
    }

    /// <summary>
    /// A count never drops below 0.
    /// </summary>
    public static void KeepCreateZero(ref int value)
    {
        if (value < 0)
        {
            value = 0;
        }
    }

    /// <summary>
    /// True when the text is made of digits only.
    /// </summary>
    public static bool IsNum(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (char c in text)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Drops the first digit of an id, the one that tells the kind of floor: 21005 gives 1005.
    /// </summary>
    public static int rmFirstPos(int id)
    {
        string text = Math.Abs(id).ToString();
        if (text.Length <= 1)
        {
            return 0;
        }
        return int.Parse(text.Substring(1));
    }

    public static int rmFirstPos(string id)
    {
        return rmFirstPos(int.Parse(id));
    }
}
