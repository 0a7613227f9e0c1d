namespace Utilities;

public static partial class Help
{
    /// <summary>
    /// Where the bookkeeping view stood when it switched to the address book; it takes it up again
    /// when it opens (null: nothing to take up).
    /// </summary>
    public static FibuState FibuState { get; set; }
}
