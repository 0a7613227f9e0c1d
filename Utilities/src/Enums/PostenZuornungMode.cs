namespace Utilities.Enums;

/// <summary>
/// Which positions the accounts are assigned to in PostenZuordnungDlg (default: balance sheet).
/// </summary>
public enum PostenZuornungMode
{
    BilanzPosten,
    GuVPosten,
    Post
}
