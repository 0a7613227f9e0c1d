/*
 * Maps ISO 4217 currency codes to short symbols and to display labels made of name plus symbol,
 * and looks up a symbol by code with fallbacks for empty and unknown codes.
 */
namespace ZalnoMex;

public static class Waehrungen
{
    /// <summary>
    /// Symbols are not unique: RUB and ZAR share R, USD and HKD share $, so a symbol cannot be
    /// mapped back to a code.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> WaehrungenIcons = new Dictionary<string, string>
    {
        { "AUD", "A$" }, // Australischer Dollar
        { "BRL", "R$" }, // Brasilianischer Real
        { "GBP", "£" }, // Britisches Pfund
        { "CNY", "CN¥" }, // Chinesischer Renminbi Yuan
        { "DKK", "dkr" }, // Dänische Krone
        { "EUR", "€" }, // Euro
        { "INR", "₹" }, // Indische Rupie
        { "JPY", "¥" }, // Japanische Yen
        { "CAD", "C$" }, // Kanadischer Dollar
        { "NZD", "NZ$" }, // Neuseeländischer Dollar
        { "NOK", "nkr" }, // Norwegische Krone
        { "PHP", "₱" }, // Philippinische Pesos
        { "PLN", "Zł" }, // Polnische Zloty
        { "RUB", "R" }, // Russischer Rubel
        { "SEK", "Skr" }, // Schwedische Krone
        { "CHF", "Fr" }, // Schweizer Franken
        { "CZK", "Kč" }, // Tschechische Krone
        { "USD", "$" }, // US Dollar
        { "ZAR", "R" }, // Südafrikanischer Rand
        { "HKD", "$" }, // Hongkong-Dollar
        { "HUF", "Ft" } // Ungarische Forint
    };

    /// <summary>
    /// Each label repeats the symbol from WaehrungenIcons as text, so a new currency must go into
    /// both tables to keep them consistent.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> WaehrungenListe = new Dictionary<string, string>
    {
        { "AUD", "Australischer Dollar (A$)" },
        { "BRL", "Brasilianischer Real (R$)" },
        { "GBP", "Britisches Pfund (£)" },
        { "CNY", "Chinesischer Renminbi Yuan (CN¥)" },
        { "DKK", "Dänische Krone (dkr)" },
        { "EUR", "Euro (€)" },
        { "INR", "Indische Rupie (₹)" },
        { "JPY", "Japanische Yen (¥)" },
        { "CAD", "Kanadischer Dollar (C$)" },
        { "NZD", "Neuseeländischer Dollar (NZ$)" },
        { "NOK", "Norwegische Krone (nkr)" },
        { "PHP", "Philippinische Pesos (₱)" },
        { "PLN", "Polnische Zloty (Zł)" },
        { "RUB", "Russischer Rubel (R)" },
        { "SEK", "Schwedische Krone (Skr)" },
        { "CHF", "Schweizer Franken (Fr)" },
        { "CZK", "Tschechische Krone (Kč)" },
        { "USD", "US Dollar ($)" },
        { "ZAR", "Südafrikanischer Rand (R)" },
        { "HKD", "Hongkong-Dollar ($)" },
        { "HUF", "Ungarische Forint (Ft)" }
    };

    /// <summary>
    /// A null or empty symbol gives € only when withEur is set, otherwise an empty string; an
    /// unknown code gives an empty string whatever withEur is. The lookup uses the default
    /// case-sensitive string comparer, so usd yields an empty string.
    /// </summary>
    public static string GetWaehrungsIcon(string symbol, bool withEur = false)
    {
        if (string.IsNullOrEmpty(symbol))
        {
            return withEur == false ? "" : "€";
        }

        return !WaehrungenIcons.ContainsKey(symbol) ? "" : WaehrungenIcons[symbol];
    }
}
