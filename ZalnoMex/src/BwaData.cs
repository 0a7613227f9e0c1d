/*
 * Immutable record grouping BwaPosten entries with AbrNr, Wj, AbrAn and AbrEnde.
 */
using NodaTime;
using Utilities;

namespace ZalnoMex;

public record BwaData(ValueList<BwaPosten> Posten, byte AbrNr, long Wj, LocalDate AbrAn, LocalDate AbrEnde);
