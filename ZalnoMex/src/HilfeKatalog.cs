/*
 * Supplies the program's help pages as one fixed lookup table that maps a topic title to its
 * German text. Line breaks inside each text are written as \n, so a caller can show a page as
 * several lines. The table is built once by the static initializer and is read-only through its
 * declared type.
 */
using System.Collections.Generic;

namespace ZalnoMex;

/// <summary>
/// Has no instance state; every caller shares the same single table.
/// </summary>
public static class HilfeKatalog
{
	/// <summary>
	/// Each entry goes through Dictionary.Add, so a repeated key would throw during type
	/// initialization and make the class unusable. Lookups use the default ordinal string comparer,
	/// so a topic must match its key exactly, including case and any trailing characters in the
	/// key. The key and account tables inside the texts are aligned with spaces, which only lines
	/// up in a fixed-width font.
	/// </summary>
	public static readonly IReadOnlyDictionary<string, string> Hilfe = new Dictionary<string, string>
	{
		{ "Einleitung", "Einleitung\n\nDATEV-Kenner können das Programm intuitiv bedienen.\nDie SKR 03/04 der DATEV sind im Programm gespeichert.\n\nFür Buchhaltungen ist das Programm faktisch unbegrenzt einsetzbar.\nVor Beginn einer Buchhlatung mit mehr als 100000 Buchungssätzen\nim Jahr sollte aber eine Abklärung erfolgen.\n\nDie Daten werden standardmäig im Verzeichnis\nC:\\user\\documents\\microbüro\\mandanten gespeichert,\nsiehe Stichwort <Dateiverwaltung>.\n" },
		{ "Datenverwaltung", "Datenverwaltung\n\nIn der jetzigen Version verwendet Microbüro keine sekundäre Datenbank.\nDie Daten werden standardmäßig im Dokumentenpfad des Benutzers\n(C:\\user\\documents)  im Unterverzeichnis \\microbüro\\mandanten“ \n gespeichert. Die Einstellung kann geändert werden.\nAls Datenpfad kann auch ein Server genutzt werden.\n" },
		{
			"Import/Export\n", 
			"Unterstützt werden folgende Schnittstellen:\n1.  DATEV: Buchungsstapel und Kontenbeschriftungen\n2.  Banken:  Import  MT940 Standardformat\n3.  Paypal: Import mit Buchung der Provision\n4.  CSV Formate\n"
		},
		{
			"USt-Schlüssel",
			"Umsatzsteuerschlüssel:\n  2 - ermäßigte USt\n  3 - Regelumsatzsteuer\n  8 - ermäßigte VSt\n  9 - Regelvorsteuer\n 18 - Ig. Erwerb erm. VSt/USt\n 19 - Ig. Erwerb Regel VSt/USt\n 94 - Reverse charge\n\nReverse Charge, Zuordnung für UStVA\nKZ 85 - Baul. UpdateEnum.a.\nKZ 47 - Sonst. L EU\nKZ 53 - L aus Drittland\nKZ 79 - Mobilfk. UpdateEnum.a.\nAuswahl: F8 im Buchungssatz\n"
		},
		{
			"Wiederkehrende Buchungen",
			"Wiederkehrende Buchungen werden in einer Abrechnung und:\nmarkiert:  2 - ermäßigte USt\n  3 - Regelumsatzsteuer\n  8 - ermäßigte VSt\n  9 - Regelvorsteuer\n 18 - Ig. Erwerb erm. VSt/USt\n 19 - Ig. Erwerb Regel VSt/USt\n 94 - Reverse charge\n\nReverse Charge, Zuordnung für UStVA\nKZ 85 - Baul. UpdateEnum.a.\nKZ 47 - Sonst. L EU\nKZ 53 - L aus Drittland\nKZ 79 - Mobilfk. UpdateEnum.a.\nAuswahl: F8 im Buchungssatz\n"
		},
		{
			"USt-stfr/nstb Umsätze\n",
			"Stfr/nstb Umsätze, Konten und UStVA:\nSKR 03\n  KZ  UStVA Konten  Erläuterung\n  21   8336 - 8336  NStbare EG Leistungen DATEV StSchl 47\n  41   8125 - 8129  Stfr. EG Lieferungen\n  43   8120 - 8124  Stfr. nicht EG, z.B. § 4 Nr. 2-7 UStG\n  44   8135 - 8139  Stfr. EG Neufahrzeuge\n  45   8338 - 8339  Nicht steuerbare Umsätze\n  45   8950 - 8954  Nicht steuerbare Umsätze\n  48   8100 - 8109  Stfr. § 4 Nr. 8 ff UStG\n  42   8130 - 8134  Stfr. EG, ig. Dreiecksgeschäfte\n  60   8337 - 8337  § 13b UStG; z.B. Bauleistungen\n  43   8150 - 8159  Stfr. nicht EG, z.B. § 4 Nr. 2-7 UStG\n"
		}
	};
}
