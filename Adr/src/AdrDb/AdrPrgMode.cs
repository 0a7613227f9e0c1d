namespace AdrDb;

/// <summary>
/// Which list the address program shows: the active addresses or the deleted ones.
/// </summary>
public enum AdrPrgMode
{
    AdrView,
    DelAdrView
}
