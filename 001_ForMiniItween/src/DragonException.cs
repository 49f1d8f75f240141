using System;

/// <summary>
/// Raised when the game's own data breaks a rule it relies on (a battle without data, an unknown
/// task or gift, a wrong team count).
/// </summary>
public class DragonException : Exception
{
    public DragonException(string message) : base(message)
    {
    }
}
