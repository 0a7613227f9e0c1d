namespace Utilities;

/// <summary>
/// Checks of input values.
/// </summary>
public static class Validation
{
    /// <summary>
    /// True when the value is one of the allowed ones.
    /// </summary>
    public static bool IsIn(this byte value, params byte[] allowed) => allowed.Contains(value);
}
