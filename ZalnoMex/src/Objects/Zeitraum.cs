/*
 * Immutable period that is none, a month, a quarter or a year, built only through the static
 * factories. Month and quarter keep a date plus a year, and a year keeps only the year. GetWhich
 * turns the period into a date, and ToString turns it into a short label.
 */
using Humanizer;
using NodaTime;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex.Objects;
public readonly struct Zeitraum {
    public enum Zeit {
        Kein = 0,
        Monat = 1,
        Quartal = 2,
        Jahr = 3
    }
    private readonly LocalDate? _date;
    private readonly int? _year;
    private readonly Zeit _zeitraum;

    private Zeitraum(Zeit zeitraum, LocalDate? i = null, int? year = null) {
        _zeitraum = zeitraum;
        _date = i;
        _year = year;
    }

    public static Zeitraum Kein => new(Zeit.Kein);
    public static Zeitraum Jahr(int year) => new(Zeit.Jahr, year: year);
    public static Zeitraum Quartal(LocalDate date,int year)  => new(Zeit.Quartal, date, year);
    public static Zeitraum Monat(LocalDate date, int year) => new(Zeit.Monat, date, year);
    
    public bool IsKeiner() => _zeitraum == Zeit.Kein;
    public bool IsMonat() => _zeitraum == Zeit.Monat;
    public bool IsJahr() => _zeitraum == Zeit.Jahr;
    public bool IsQuartal() => _zeitraum == Zeit.Quartal;

    /// <summary>
    /// A year yields 1 January of that year, while month and quarter yield their stored date. Kein
    /// has no date and falls back to Konstanten.MinDate.
    /// </summary>
    public LocalDate GetWhich() {
        if (IsJahr()) {
            return new LocalDate(_year!.Value, 1, 1);
        }
        return _date ?? Konstanten.MinDate;
    }

    public override string ToString()  => ToString(splitter:"/");
    public string ToString(string splitter) {
        if (IsMonat()) {
            // The year is shortened modulo 2000, so March with year 2024 and splitter "-" gives
            // "03-24".
            return $"{_date!.Value:MM}{splitter}{_year % 2000}";
        }
        if (IsJahr()) {
            return $"{_year}";
        }

        if (IsQuartal()) {
            return $"{_date!.Value.GetQuartal().ToRoman()}/{_year % 2000}";
        }

        return "";
    }
}
