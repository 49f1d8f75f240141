using System;

/// <summary>
/// The battle's one random source. happen(n) is true with a chance of n in 1000 (a skill's
/// probability in percent is passed times 10); next(n) gives 0 to n - 1. Every draw advances the
/// same sequence.
/// </summary>
public class PseudoRandom
{
    private static PseudoRandom instance;

    private Random random = new Random();

    public static PseudoRandom getInstance()
    {
        if (instance == null)
        {
            instance = new PseudoRandom();
        }
        return instance;
    }

    /// <summary>
    /// A number from 0 to max - 1; 0 when max is 0 or less.
    /// </summary>
    public int next(int max)
    {
        if (max <= 0)
        {
            return 0;
        }
        return random.Next(max);
    }

    /// <summary>
    /// True with a chance of perMille / 1000: 1000 or more always happens, 0 or less never.
    /// </summary>
    public bool happen(int perMille)
    {
        return next(1000) < perMille;
    }
}
