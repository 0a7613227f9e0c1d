/*
 * Positional record of a number, a decimal Umsatz and a text.
 */
#nullable disable


namespace ZalnoMex.Auswertung.Builder.Objects;

public record GuvUnterposten(long Nummer, decimal Umsatz, string Text);
