namespace Utilities.Enums;

public enum AuftragsArt
{
    Rechnung,
    Auftrag,
    Angebot,
    Lieferschein,
    Auftragsbestätigung
}

/// <summary>
/// Grammatical gender of an order kind's name (die Rechnung, der Auftrag, das Angebot).
/// </summary>
public enum Gender
{
    Female,
    Male,
    Neutral
}
