/*
 * Turns integers holding day, month and year digits into LocalDate values, with the digit count
 * picking the layout: 3112 gives 31.12 of the current year, 311224 year 24 of the current century,
 * 31122024 year 2024.
 */
using NodaTime;

namespace Utilities;

public static class DatumFkt
{
    public static LocalDate GetDateTime(long date) {
        var tag = GetTag(date);
        var monat = GetMonat(date);
        var jahr = GetJahr(date);

        if (jahr == 0) {
            jahr = DateTime.Now.Year;
        }
        // A day or month of zero, which includes any input below 100, or an impossible date that
        // makes the constructor throw, yields Konstanten.MinDate.
        try {
            if (tag != 0 && monat != 0 && jahr != 0) return new(jahr, monat, tag);
        }
        catch { }

        return Konstanten.MinDate;
    }

    public static long GetMonateZwischen(LocalDate von, LocalDate bis) {
        // Both end months count: January to March of one year gives 2 + 1 = 3.
        return ((bis.Year - von.Year) * 12) + (bis.Month - von.Month) + 1L;
    }

    private static int GetMonat(long i) {
        return i switch {
            < 10000 and >= 100 => (int) (i % 100),
            < 1000000 and >= 10000 => (int) ((i % 10000) / 100),
            >= 1000000 => (int) ((i % 1000000) / 10000),
            _ => 0
        };
    }

    private static int GetTag(long i) {
        return i switch {
            < 10000 and >= 100 => (int) (i / 100),
            < 1000000 and >= 10000 => (int) (i / 10000),
            >= 1000000 => (int) (i / 1000000),
            _ => 0
        };
    }

    private static int GetJahr(long i) => i < 10000 ? 0 : i < 1000000 ? (DateTime.Now.Year / 100 * 100) + (int) (i % 100) : (int) (i % 10000);
}
