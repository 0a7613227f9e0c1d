/*
 * Positional record pairing a long Konto number with one GuvUnterposten.
 */
#nullable disable


namespace ZalnoMex.Auswertung.Builder.Objects;

public record GuvKontenPosten(long Konto, GuvUnterposten Posten);
