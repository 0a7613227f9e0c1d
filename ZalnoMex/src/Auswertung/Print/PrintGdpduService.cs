/*
 * Builds the files for a tax-audit data medium in the GDPdU format and returns them as pairs of
 * relative path and text lines, leaving the writing to the caller. Erstelle first refuses demo and
 * cash-register installations and asks the user what to do when the newest accounting period is
 * still open. It then adds three fixed description files and four CSV exports from Backup for each
 * fiscal year that has data, and ends with index.xml and its DTD from SchreibeIndex. The year that
 * matches the open fiscal year is read from the live booking and account services, and every other
 * year comes from the archive service. Failures inside the try block come back as a failed Result,
 * while exceptions raised before it reach the caller.
 */
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utilities;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Print;

/// <summary>
/// Keeps no state beyond the injected services, so one instance can serve repeated Erstelle calls,
/// and each call builds a fresh file list.
/// </summary>
public class PrintGdpduService
{
	/// <summary>
	/// _lizenzService is used twice: for the demo check in Erstelle and for the registration number
	/// written into the index.
	/// </summary>
	private readonly ILizenzService _lizenzService;
	private readonly IIsKasseService _isKasseService;
	private readonly IStammdatenService _stammdatenService;
	private readonly IBuchungService _buchungService;
	/// <summary>
	/// Supplies archived years; when it returns null for a year, Erstelle adds no CSV files for
	/// that year and reports no error.
	/// </summary>
	private readonly IVorjahrService _vorjahrService;
	private readonly IKontenService _kontenService;

	/// <summary>
	/// Stores the services without null checks, so a null service only shows up when a method first
	/// calls it.
	/// </summary>
	public PrintGdpduService(ILizenzService lizenzService, IIsKasseService isKasseService, IStammdatenService stammdatenService,
		IBuchungService buchungService, IVorjahrService vorjahrService, IKontenService kontenService)
	{
		_lizenzService = lizenzService;
		_isKasseService = isKasseService;
		_stammdatenService = stammdatenService;
		_buchungService = buchungService;
		_vorjahrService = vorjahrService;
		_kontenService = kontenService;
	}

	/// <summary>
	/// wjVon and wjBis are full fiscal-year numbers and both are inclusive. dialogFunc receives a
	/// message and a caption and returns the user's answer; it is called only when the newest
	/// period is open and holds bookings. On success the list holds, in order, the system
	/// description, Readme.txt, Konten.txt, four CSVs for each year with data from wjVon to wjBis,
	/// index.xml and the DTD.
	/// </summary>
	public async Task<Result<List<(string Path, List<string> Content)>>> Erstelle(int wjVon, int wjBis,
		Func<string, string, Task<bool>> dialogFunc)
	{
		// Both product checks run before any data is loaded, so a refused installation never
		// queries the data services.
		if (_lizenzService.IsDemoVersion())
		{
			return Result.Fail<string>(
				"Mit der Testversion ist es nicht möglich, eine Prüfungs-CD zu erstellen. ");
		}

		if (_isKasseService.IsKasse())
		{
			return Result.Fail<string>(
				"Mit dem Kassenprogramm ist es nicht möglich, eine Prüfungs-CD zu erstellen. Bitte erwerben Sie das Programm \"MicroBüro\". Informationen: https://calriro.example");
		}

		// fst describes the open fiscal year, and its Wj is compared with each requested year
		// below to choose live or archived data. These awaits sit outside the try block, so their
		// exceptions are not turned into a failed Result.
		var fst = await _stammdatenService.GetFst();
		var lastAbr = fst.GetLastAbrNr();
		// The period counts as open when the Festseit of the last AbrAr entry still equals
		// Konstanten.MinDate, and Last() needs at least one entry. Because of the &&, CountBuInAbr
		// is awaited only for an open period, and since from and to are the same number it counts
		// bookings in that single period.
		bool o =
				(fst.AbrAr.Last().Festseit == Konstanten.MinDate) &&
				(await _buchungService.CountBuInAbr(lastAbr, lastAbr) != 0)
			;
		if (o)
		{
			{
				// A true answer from dialogFunc ends the run here with a failed Result, and a
				// false answer carries on with the export even though the period is open.
				if (await dialogFunc(
					    "Die letzte Abrechnung ist nicht festgeschrieben:\n\n" +
					    "  <Abrechnung> <Neue Abrechnung> ausführen, keine Buchung eingeben.\n " +
					    "Dann: Vorletzte Abrechnung festschreiben.\n\n Weiter:     Ja\n Abbrechen: Nein",
					    "Achtung: Endabrechnung ohne Buchungen bilden."))
				{
					return Result.Fail<string>("Vorgang vom Benutzer abgebrochen");
				}
			}
		}
		
		try
		{
			// Example: wjVon 2021 with wjBis 2019 fails here, while equal values are allowed and
			// give a single year.
			if (wjVon > wjBis)
			{
				return Result.Fail<string>(
					"\"WJ von\" darf nicht größer sein als \"WJ bis\".");
			}

			// nwj counts the years inclusively, so 2019 to 2021 gives 3. The header text, the loop
			// and SchreibeIndex all start at wjBis - nwj + 1, which equals wjVon.
			int nwj = wjBis - wjVon + 1;
			// The three description files always come first, and only the header file depends on
			// the mandant and the year range.
			var files = new List<(string, List<string>)>
			{
				CreateBuchhaltungssystem(fst, nwj, wjBis),
				CreateReadMe(),
				CreateKonten()
			};

			for (int i = wjBis - nwj + 1; i <= wjBis; i++)
			{
				string datStr = i.ToString();
				// Takes the tail from the second-to-last position, so 2021 gives "21" and the file
				// names become JOURNAL21.CSV, SUSA21.CSV, Fest21.csv and Stamm21.csv.
				datStr = datStr.SubstringSafe(datStr.Length - 2);

				string journal = "JOURNAL" + datStr + ".CSV";
				string susa = "SUSA" + datStr + ".CSV";
				string abschreibedatei = "Fest" + datStr + ".csv";
				string stammdatei = "Stamm" + datStr + ".csv";

				// Only the year equal to fst.Wj is built from the live services, and any other
				// year, earlier or later, is looked up in the archive.
				if (i != fst.Wj)
				{
					var savedata = await _vorjahrService.GetJahr(i);
					if (savedata != null)
					{
						var vjFst = savedata.Fst;
						// An archived year is accepted only if its last period holds no bookings,
						// as the message asks for an empty closing period that is then fixed. A
						// single booking there aborts the whole export, and files already gathered
						// are dropped.
						if (savedata.Buchungen.Any(x => x.Abr == vjFst.GetLastAbrNr()))
						{
							return Result.Fail<string>(
								$"Abrechnung {vjFst.GetLastAbrNr()} im Jahr {i} ist nicht festgeschrieben:\n  " +
								$"Bitte im WJ {i} eine letzte Abrechnung ohne Buchungen anlegen.\n   " +
								$"Dann: <Abrechnung> <Festschreiben> aufrufen und festschreiben.\n\n   " +
								$"Anschließend dieses Anlegen der Prüfungsdaten ggf. wiederholen.\n ");
						}

						// All four exports are built before any of them is checked, so one failing
						// export does not keep the others from running.
						var results = new[]
						{
							(journal, Backup.BackupJournal(vjFst, savedata.Buchungen)),
							(susa, Backup.BackupSusa(savedata.Konten, savedata.Buchungen)),
							(abschreibedatei, Backup.BackupAbschreibedatei(vjFst, savedata.Buchungen)),
							(stammdatei, Backup.BackupStammdatei(vjFst))
						};

						// The first unsuccessful export in array order ends the run, with its
						// Error text appended to the message.
						foreach (var content in results)
						{
							if (!content.Item2.Success)
							{
								{
									return Result.Fail<string>(
										$"Fehler bei Backup des Journals von Wirtschaftsjahr {i} aufgetreten.\n\n" +
										$"{content.Item2.Error}");
								}
							}
						}

						// Value is read only after all four Success flags passed, so each pair
						// added here holds the lines of a successful export.
						files.AddRange(results.Select(x => (x.Item1, x.Item2.Value)));
					}
				}
				else
				{
					// The open year uses the live bookings and accounts together with the fst
					// loaded above. The archived-year check of the last period is not applied
					// here, and the only check for this year is the dialog above.
					var buchungen = await _buchungService.GetBuchungen();
					var konten = await _kontenService.GetKonten();
					var results = new[]
					{
						(journal, Backup.BackupJournal(fst, buchungen)),
						(susa, Backup.BackupSusa(konten, buchungen)),
						(abschreibedatei, Backup.BackupAbschreibedatei(fst, buchungen)),
						(stammdatei, Backup.BackupStammdatei(fst))
					};

					// Same rule as for archived years: the first failed export ends the run with
					// its error text.
					foreach (var content in results)
					{
						if (!content.Item2.Success)
						{
							{
								return Result.Fail<string>(
									$"Fehler bei Backup des Journals von Wirtschaftsjahr {i} aufgetreten.\n\n" +
									$"{content.Item2.Error}");
							}
						}
					}

					files.AddRange(results.Select(x => (x.Item1, x.Item2.Value)));
				}
			}

			// SchreibeIndex receives the same first and last year as the loop and an empty path,
			// so the URLs in index.xml are bare file names. Its two files, index.xml and the DTD,
			// become the last two entries.
			files.AddRange(await SchreibeIndex(wjBis - nwj + 1, wjBis, "", "index.xml"));
			return Result.Ok(files);
		}
		catch (Exception z)
		{
			// Any exception inside the try, whether from the services, Backup or SchreibeIndex,
			// becomes a failed Result that carries only its Message, and the partial file list is
			// dropped.
			return Result.Fail<string>(
				"Fehler bei Erstellung der Prüfungs-CD aufgetreten. Fehlermeldung: \n\n" + z.Message);
		}
	}

	/// <summary>
	/// Fixed text explaining why there is no separate Konten.csv. Its name has no directory part,
	/// and unlike Readme.txt its list ends with an empty line.
	/// </summary>
	private (string, List<string>) CreateKonten()
	{
		var lines = new List<string>
		{
			"Konten:",
			"In der Spalte 'Konto' des Journals sind alle Kontobuchungen",
			@"mit Werten enthalten. Die Anzahl der Journalzeilen pro Bu- ",
			@"chung entspricht der Zahl der angesprochenen Konten. Die Konten",
			@"können deshalb aus dem Journal gebildet werden. Eine eigene Datei",
			@"'Konten.csv' ist deshalb nicht vorhanden.",
			"",
			"Feedback an: www.mmsgmbh.example 01234/567890",
			""
		};

		return ("Konten.txt", lines);
	}

	/// <summary>
	/// Fixed import notes whose content does not depend on the mandant or the years.
	/// </summary>
	private (string, List<string>) CreateReadMe()
	{
		var lines = new List<string>
		{
			"Hinweis für den Import in IDEA:",
			"",
			"Datei Journal0x.csv mit SuSa0x.csv verknüpfen,",
			"um Kontobezeichnungen bereit zu stellen.",
			"",
			"Kontospalte des Journals:",
			"In der Spalte 'Konto' des Journals sind alle Konten",
			"(auch 'GgKonten') enthalten. Die Anzahl der Journal-",
			"zeilen pro Buchung entspricht der Zahl der angespro-",
			"chenen Konten. Die Spalte <GgKonto> dient nur als Hin-",
			"weis bei der Kontoauswertung.",
			"",
			"Analyse: Spalte <Konto summieren>:",
			"Erwarteter Wert: 0,00",
			"Eine Differenz ergibt sich aus dem Saldo der Sammelkonten",
			"für Forderungen und Verbindlichkeiten, weil diese Sammel-",
			"Konten in der Spalte <Konto> zusätzlich zu den Personen-",
			"Konten enthalten sind.",
			"",
			"Der Befehl 'Analyse Felder nach Konto'",
			"führt zur Konto- und SuSa-Bildung.",
			"",
			"Feedback an: www.mmsgmbh.example 01234/567890"
		};

		return ("Readme.txt", lines);
	}

	/// <summary>
	/// Builds the header text file, whose title names the mandant and either a single year or a
	/// year span. Example: nwj 3 with lastwj 2021 gives "Wirtschaftsjahre 2019-2021", and nwj 1
	/// gives "Wirtschaftsjahr 2021".
	/// </summary>
	private (string, List<string>) CreateBuchhaltungssystem(Fst fst, int nwj, int lastwj)
	{
		var s = nwj > 1
			? $"Prüfdaten für Mandant {fst.SelectedNr}, Wirtschaftsjahre {lastwj - nwj + 1}-{lastwj}"
			: $"Prüfdaten für Mandant {fst.SelectedNr}, Wirtschaftsjahr {lastwj}";
		// x is the width of the '=' rules, two characters less than the title. Example: the
		// 45-character title for mandant 5 and year 2021 gives a rule of 43 '=' and 26 spaces
		// before "Stand: ".
		int x = s.Length - 2;
		string r = new string('=', x);
		// The 17 subtracted in the date line equals the length of "Stand: " plus a ten-character
		// short date, so with such a date format the line ends exactly under the rule. The date
		// comes from the local clock and culture at the time of building.
		var list = new List<string>
		{
			r,
			s,
			r,

			new string(' ', x - 17) + "Stand: " + DateTime.Now.ToShortDateString(),
			"",
			"Die Daten auf dieser CD wurden mit dem Programm",
			"\"Buchführung und Bilanz\" der RENVATEC GmbH erzeugt.",
			"Das Programm arbeitet nach dem DATEV - System.",
			"Kontenrahmen und Steuerschlüssel sind identisch.",
			"Die GDPDU-Daten für die digitale Prüfung wurden",
			"in Abstimmung mit dem Finanzamt Sankt Augustin",
			"erstellt. Im Prüfprogramm IDEA der Finanzverwaltung",
			"ist ein Macro „RENVATEC“ enthalten, dass das Journal -",
			"die Datei \"journal.csv\" - und andere Daten ein-",
			"liest und aufbereitet.",
			"",
			"Im Verzeichnis \"Mandant\" auf diesem Datenträger",
			"befindet sich ein Unterverzeichnis mit der Mandanten-",
			"nummer. Darin sind die Buchhaltungsdaten für jedes",
			"gesicherte Wirtschaftsjahr in Dateien mit der Endung \"DAT\"",
			"abgelegt. Im Unterverzeichnis \"GDPDU\" finden sich",
			"die Daten für die digitale Prüfung.",
			"",
			"Weitere Informationen:",
			"",
			"RENVATEC GmbH",
			"Musterstraße 1",
			"12345 Musterstadt",
			"Tel: 01234 567890",
			"Internet: http://www.mmsgmbh.example",
			"",
			"",
			"",
			r
		};
		// Path.Combine uses the platform separator, so on Windows the entry reads
		// GDPDU\buchhaltungssystem.txt. It is the only returned path with a directory part.
		return (Path.Combine("GDPDU", "buchhaltungssystem.txt"), list);
	}

	/// <summary>
	/// Returns two files: the index named idxFilename, which describes four tables for each year
	/// from firstWj to lastWj, and the DTD it references. path is put in front of every CSV name in
	/// the URLs. When firstWj is greater than lastWj, the index keeps its header and Media name but
	/// contains no Table elements.
	/// </summary>
	private async Task<List<(string, List<string>)>> SchreibeIndex(int firstWj, int lastWj, string path,
		string idxFilename)
	{
		// The DTD is emitted line by line without changes. Its comments give defaults such as ';'
		// as the column delimiter, which the table templates below do not override.
		var dtd = new List<string>
		{
			"<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
			"<!--Versions available:",
			"1.1 (August-01-2002)",
			"-->",
			"",
			"<!-- Start Simple Types -->",
			"",
			"<!-- Supplementary Vocabulary -->",
			"<!ELEMENT Version (#PCDATA)>",
			"<!ELEMENT Location (#PCDATA)>",
			"<!ELEMENT Comment (#PCDATA)>",
			"<!ELEMENT Length (#PCDATA)>",
			"<!ELEMENT References (#PCDATA)>",
			"<!ELEMENT From (#PCDATA)>",
			"<!ELEMENT To (#PCDATA)>",
			"",
			"<!-- Specifying a maximum length for a VariableLength column can",
			"     reduce a VariableLength tables' import time. If MaxLength",
			"     is not specified then we parse URL to determine the MaxLength",
			"     for each column.",
			"",
			"     * Only applies to VariableLength tables. -->",
			"<!ELEMENT MaxLength (#PCDATA)>",
			"",
			"<!-- Specifies which character (if any) encapsulates a",
			"     VariableLength AlphaNumeric column.",
			"",
			"     Doublequote is the default TextEncapsulator \"",
			"",
			"     * Only applies to VariableLength tables. (Optional) -->",
			"<!ELEMENT TextEncapsulator (#PCDATA)>",
			"",
			"<!-- Specifies how many digits appear to the right of the decimal symbol.",
			"",
			"     CAUTION: Results are undefined when importing numeric data with",
			"              greater Accuracy than the Accuracy defined in index.xml",
			"",
			@"             For example trying to import the value 1000,25 with an",
			@"             accuracy of 0 might result in 1000 or an error. This",
			@"             behavior is specific to the implementation.",
			"",
			@"     Zero is the default Accuracy '0' (Optional)",
			"-->",
			"<!ELEMENT Accuracy (#PCDATA)>",
			"",
			"<!-- The decimal place is not always stored with numbers. If each number",
			@"     is supposed to have decimal places use ImpliedAccuracy -->",
			"<!ELEMENT ImpliedAccuracy (#PCDATA)>",
			"",
			"<!-- Enables you to change how GDPdU displays dates.",
			@"     DD.MM.YYYY is the default Format -->",
			"<!ELEMENT Format (#PCDATA)>",
			"",
			"<!-- Specifies the symbol that indicates decimal values.",
			@"     Comma is the default DecimalSymbol. ','",
			@"     Specified once per Table. -->",
			"<!ELEMENT DecimalSymbol (#PCDATA)>",
			"",
			"<!-- Specifies the symbol that groups the digits in large numbers.",
			@"     Dot is the default DigitGroupingSymbol or ThousandsSeperator. '.'",
			@"     Specified once per Table -->",
			"<!ELEMENT DigitGroupingSymbol (#PCDATA)>",
			"",
			"<!-- Command(s) are executed in the following manner",
			"      * before the import process",
			"      * after the import process",
			"      * before a Media is imported",
			"      * after a Media is imported",
			"-->",
			"<!ELEMENT Command (#PCDATA)>",
			"",
			"<!-- Only the file protocol is supported at this time.",
			"",
			@"     * The standard uses relative URLs.",
			"",
			"     Absolute URLs are not allowed. The following are all invalid:",
			"     * http://www.somewhere.com/data/Accounts.dat",
			"     * ftp://ftp.somewhere.com/data/Accounts.dat",
			"     * file://localhost/Accounts.dat",
			"     * file:///Accounts.dat",
			"",
			"     The following are valid examples",
			"      * Accounts.dat",
			"      * data/Accounts.dat",
			"      * data/january/Accounts.dat",
			"      * ../Accounts.dat",
			"-->",
			"<!ELEMENT URL (#PCDATA)>",
			"",
			"<!-- Textual description of specified element (Optional) -->",
			"<!ELEMENT Description (#PCDATA)>",
			"",
			"<!-- The logical name of specified element.",
			@"     Sometimes referred to business name.",
			"",
			"     If missing, URL will be used in place of Name. -->",
			"<!ELEMENT Name (#PCDATA)>",
			"",
			@"<!-- Y2K Window Any year before Epoch is 2000+",
			"     Default value 30.  -->",
			"<!ELEMENT Epoch (#PCDATA)>",
			"",
			"<!-- Element(s) that separate columns or records.",
			@"     Semicolon is the default ColumnDelimiter. ';'",
			@"     CRLF or &#13;&#10; is the default RecordDelimiter. -->",
			"<!ELEMENT ColumnDelimiter (#PCDATA)>",
			"<!ELEMENT RecordDelimiter (#PCDATA)>",
			"",
			"<!-- The number of bytes skipped before reading of URL commences.",
			@"     Zero is the default when not specified. '0'",
			"-->",
			"<!ELEMENT SkipNumBytes (#PCDATA)>",
			"",
			"<!-- End Simple Types -->",
			"<!-- Start Complex Types -->",
			"<!-- Self-explanatory -->",
			"<!ELEMENT Range (From, (To | Length)?)>",
			"<!ELEMENT FixedRange (From, (To | Length))>",
			"",
			"<!-- The document element -->",
			"<!ELEMENT DataSet (Version, DataSupplier?, Command*, Media+, Command*)>",
			"",
			"<!-- Supported datatypes (mandatory) -->",
			"<!ELEMENT AlphaNumeric EMPTY>",
			"<!ELEMENT Date (Format?)>",
			"<!ELEMENT Numeric ((ImpliedAccuracy | Accuracy)?)>",
			"",
			@"<!-- Supported codepages:",
			"     Be careful to explicitly define RecordDelimiter when using",
			"     a non-default codepage.",
			"",
			@"     ANSI is the default codepage when not specified -->",
			"<!ELEMENT ANSI EMPTY>",
			"<!ELEMENT Macintosh EMPTY>",
			"<!ELEMENT OEM EMPTY>",
			"<!ELEMENT UTF16 EMPTY>",
			"<!ELEMENT UTF7 EMPTY>",
			"<!ELEMENT UTF8 EMPTY>",
			"",
			"<!-- Supported file formats:",
			"     FixedLength",
			"     VariableLength -->",
			"<!ELEMENT FixedLength ((Length | RecordDelimiter)?, ((FixedPrimaryKey+, FixedColumn*) | (FixedColumn+)), ForeignKey*)>",
			"<!ELEMENT FixedColumn (Name, Description?, (Numeric | AlphaNumeric | Date), Map*, FixedRange)>",
			"<!ELEMENT FixedPrimaryKey (Name, Description?, (Numeric | AlphaNumeric | Date), Map*, FixedRange)>",
			"<!ELEMENT VariableLength (ColumnDelimiter?, RecordDelimiter?, TextEncapsulator?, ((VariablePrimaryKey+, VariableColumn*) | (VariableColumn+)), ForeignKey*)>",
			"<!ELEMENT VariableColumn (Name, Description?, (Numeric | (AlphaNumeric, MaxLength?) | Date), Map*)>",
			"<!ELEMENT VariablePrimaryKey (Name, Description?, (Numeric | (AlphaNumeric, MaxLength?) | Date), Map*)>",
			"",
			"<!-- Description of the entity supplying the data. (Optional) -->",
			"<!ELEMENT DataSupplier (Name, Location, Comment)>",
			"",
			"<!-- The first Media will contain index.xml. Importing will process each media listed -->",
			"<!ELEMENT Media (Name, Command*, Table+, Command*)>",
			"",
			"<!-- Elements common to FixedLength & VariableLength are propagated to Table. -->",
			"<!ELEMENT Table (URL, Name?, Description?, Validity?, (ANSI | Macintosh | OEM | UTF16 | UTF7 | UTF8)?, (DecimalSymbol, DigitGroupingSymbol)?, SkipNumBytes?, Range?, Epoch?, (VariableLength | FixedLength))>",
			"",
			"<!-- ForeignKeys denote joins or relationships between tables.",
			@"     To successfully join two tables make sure both the PrimaryKey",
			@"     and the referenced column (foreignkey) are of the same datatype.",
			@"     Results are undefined when joining two tables with different",
			@"     key datatypes. Most likely an error will occur. -->",
			"<!ELEMENT ForeignKey (Name+, References)>",
			"",
			"<!-- Maps AlphaNumeric columns from 'From' to 'To'",
			"     ie. From         To",
			"         ============ =============",
			@"         True           1",
			@"         True          -1",
			"         False          0",
			"",
			"     Basically, a map is an associative container.",
			"",
			"     The standard implementation only supports",
			"     AlphaNumeric datatypes. The following",
			"     conversions are NOT supported.",
			"",
			"     Numeric      -> AlphaNumeric",
			"     Date         -> AlphaNumeric",
			"     AplhaNumeric -> Date",
			"     AlphaNumeric -> Numeric",
			"-->",
			"<!ELEMENT Map (Description?, From, To)>",
			"",
			"<!-- Documentation for table validity. -->",
			"<!ELEMENT Validity (Range, Format?)>",
			"",
			"<!-- End Complex Types -->"
		};
		// x starts the index document. The registration number from GetRegNr becomes a separate
		// list entry between the opening and closing parts of the Comment element.
		var x = new List<string>();
		x.Add(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
		// The SYSTEM name here has to match the DTD file name returned at the end of this method.
		x.Add("<!DOCTYPE DataSet SYSTEM \"gdpdu-01-08-2002.dtd\">");
		x.Add("<DataSet>");
		x.Add("\t<Version>1.0</Version>");
		x.Add("\t<DataSupplier>");
		x.Add("\t\t<Name>RENVATEC GmbH</Name>");
		x.Add("\t\t<Location>Musterstadt/Deutschland</Location>");
		x.Add("\t\t<Comment>Datentraegerueberlassung nach GDPdU (Programm Buchfuehrung und Bilanz, S/N ");
		x.Add(await _lizenzService.GetRegNr());
		x.Add(")</Comment>");
		x.Add("\t</DataSupplier>");
		x.Add("\t<Media>");
		x.Add("\t\t<Name>CD Nummer 1</Name>");

		// Journal template keyed by Buchungsnr. The literals "Journal06.csv", "Journal<", 20000101
		// and 20021231 are placeholders that the loop below rewrites for each year, so changing
		// them here stops the replacement from working.
		var journal = new List<string>
		{
			"\t\t<Table>",
			"\t\t\t<URL>Journal06.csv</URL>",
			"\t\t\t<Name>Journal</Name>",
			"\t\t\t<Description>Buchungsjournal</Description>",
			"\t\t\t<Validity>",
			"\t\t\t\t<Range>",
			"\t\t\t\t\t<From>20000101</From>",
			"\t\t\t\t\t\t<To>20021231</To>",
			"\t\t\t\t</Range>",
			"\t\t\t\t<Format>YYYYMMDD</Format>",
			"\t\t\t</Validity>",
			"\t\t\t<!-- Spezifiziert den Dezimaltrenner -->",
			"\t\t\t<DecimalSymbol>,</DecimalSymbol>",
			"\t\t\t<!-- Spezifiziert den Tausender-Separator -->",
			"\t\t\t<DigitGroupingSymbol>.</DigitGroupingSymbol>",
			"\t\t\t<Range>",
			"\t\t\t\t<From>2</From>",
			"\t\t\t</Range>",
			"\t\t\t<VariableLength>",
			"\t\t\t\t<VariablePrimaryKey>",
			"\t\t\t\t\t<Name>Buchungsnr</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariablePrimaryKey>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Abr</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Datum</Name>",
			"\t\t\t\t\t<Date>",
			"\t\t\t\t\t\t<Format>DD.MM.YYYY</Format>",
			"\t\t\t\t\t</Date>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Beleg</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>StKey</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>StSatz</Name>",
			"\t\t\t\t\t<Numeric>",
			"\t\t\t\t\t\t<Accuracy>2</Accuracy>",
			"\t\t\t\t\t</Numeric>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Kommentar</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Ggkto</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Konto</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Betrag</Name>",
			"\t\t\t\t\t<Numeric>",
			"\t\t\t\t\t\t<Accuracy>2</Accuracy>",
			"\t\t\t\t\t</Numeric>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>SH_KZ</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>UStID</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t</VariableLength>",
			"\t\t</Table>"
		};

		// SuSa template keyed by Konto. Its placeholders "Susa06.csv" and "SuSa<" must keep this
		// exact casing, because string.Replace compares ordinally.
		var susa = new List<string>
		{
			"\t\t<Table>",
			"\t\t\t<URL>Susa06.csv</URL>",
			"\t\t\t<Name>SuSa</Name>",
			"\t\t\t<Description>Summen- und Saldenliste</Description>",
			"\t\t\t<Validity>",
			"\t\t\t\t<Range>",
			"\t\t\t\t\t<From>20000101</From>",
			"\t\t\t\t\t<To>20021231</To>",
			"\t\t\t\t</Range>",
			"\t\t\t\t<Format>YYYYMMDD</Format>",
			"\t\t\t</Validity>",
			"\t\t\t<!-- Spezifiziert den Dezimaltrenner -->",
			"\t\t\t<DecimalSymbol>,</DecimalSymbol>",
			"\t\t\t<!-- Spezifiziert den Tausender-Separator -->",
			"\t\t\t<DigitGroupingSymbol>.</DigitGroupingSymbol>",
			"\t\t\t<Range>",
			"\t\t\t\t<From>2</From>",
			"\t\t\t</Range>",
			"\t\t\t<VariableLength>",
			"\t\t\t\t<VariablePrimaryKey>",
			"\t\t\t\t\t<Name>Konto</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariablePrimaryKey>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Bezeichnung</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>EB</Name>",
			"\t\t\t\t\t<Numeric>",
			"\t\t\t\t\t\t<Accuracy>2</Accuracy>",
			"\t\t\t\t\t</Numeric>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>JVZ</Name>",
			"\t\t\t\t\t<Numeric>",
			"\t\t\t\t\t\t<Accuracy>2</Accuracy>",
			"\t\t\t\t\t</Numeric>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Saldo</Name>",
			"\t\t\t\t\t<Numeric>",
			"\t\t\t\t\t\t<Accuracy>2</Accuracy>",
			"\t\t\t\t\t</Numeric>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t</VariableLength>",
			"\t\t</Table>"
		};

		// Fest template keyed by Abr. Unlike the other date columns, its Datum column is declared
		// with the two-digit-year format DD.MM.YY.
		var fest = new List<string>
		{
			"\t\t<Table>",
			"\t\t\t<URL>Fest06.csv</URL>",
			"\t\t\t<Name>Fest</Name>",
			"\t\t\t<Description>Festschreibungsliste</Description>",
			"\t\t\t<Validity>",
			"\t\t\t\t<Range>",
			"\t\t\t\t\t<From>20000101</From>",
			"\t\t\t\t\t<To>20021231</To>",
			"\t\t\t\t</Range>",
			"\t\t\t\t<Format>YYYYMMDD</Format>",
			"\t\t\t</Validity>",
			"\t\t\t<!-- Spezifiziert den Dezimaltrenner -->",
			"\t\t\t<DecimalSymbol>,</DecimalSymbol>",
			"\t\t\t<!-- Spezifiziert den Tausender-Separator -->",
			"\t\t\t<DigitGroupingSymbol>.</DigitGroupingSymbol>",
			"\t\t\t<Range>",
			"\t\t\t\t<From>2</From>",
			"\t\t\t</Range>",
			"\t\t\t<VariableLength>",
			"\t\t\t\t<VariablePrimaryKey>",
			"\t\t\t\t\t<Name>Abr</Name>",
			"\t\t\t\t\t<Numeric/>",
			"\t\t\t\t</VariablePrimaryKey>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Datum</Name>",
			"\t\t\t\t\t<Date>",
			"\t\t\t\t\t\t<Format>DD.MM.YY</Format>",
			"\t\t\t\t\t</Date>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t</VariableLength>",
			"\t\t</Table>"
		};

		// Stamm template keyed by Mandant as AlphaNumeric, with the placeholders "Stamm06.csv" and
		// "Stamm<".
		var adr = new List<string>
		{
			"\t\t<Table>",
			"\t\t\t<URL>Stamm06.csv</URL>",
			"\t\t\t<Name>Stamm</Name>",
			"\t\t\t<Description>Stammdaten</Description>",
			"\t\t\t<Validity>",
			"\t\t\t\t<Range>",
			"\t\t\t\t\t<From>20000101</From>",
			"\t\t\t\t\t<To>20021231</To>",
			"\t\t\t\t</Range>",
			"\t\t\t\t<Format>YYYYMMDD</Format>",
			"\t\t\t</Validity>",
			"\t\t\t<!-- Spezifiziert den Dezimaltrenner -->",
			"\t\t\t<DecimalSymbol>,</DecimalSymbol>",
			"\t\t\t<!-- Spezifiziert den Tausender-Separator -->",
			"\t\t\t<DigitGroupingSymbol>.</DigitGroupingSymbol>",
			"\t\t\t<Range>",
			"\t\t\t\t<From>2</From>",
			"\t\t\t</Range>",
			"\t\t\t<VariableLength>",
			"\t\t\t\t<VariablePrimaryKey>",
			"\t\t\t\t\t<Name>Mandant</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariablePrimaryKey>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Steuernummer</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>WJAnfang</Name>",
			"\t\t\t\t\t<Date>",
			"\t\t\t\t\t\t<Format>DD.MM.YYYY</Format>",
			"\t\t\t\t\t</Date>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>WJEnde</Name>",
			"\t\t\t\t\t<Date>",
			"\t\t\t\t\t\t<Format>DD.MM.YYYY</Format>",
			"\t\t\t\t\t</Date>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>UStVA</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t\t<VariableColumn>",
			"\t\t\t\t\t<Name>Ktr</Name>",
			"\t\t\t\t\t<AlphaNumeric/>",
			"\t\t\t\t</VariableColumn>",
			"\t\t\t</VariableLength>",
			"\t\t</Table>"
		};

		// Closing tags, appended once after the tables of every year.
		var xmlend = new List<string>
		{
			"\t</Media>",
			"</DataSet>"
		};

		// index refers to the same list as x rather than a copy, so the tables are appended after
		// the header lines.
		var index = x;
		// For each year the four tables are emitted in the fixed order Journal, SuSa, Fest, Stamm.
		// Example for 2021: the URL becomes Journal21.csv, the Name "Journal 2021", and the
		// validity runs from 20210101 to 20211231.
		for (var i = firstWj; i <= lastWj; i++)
		{
			foreach (var zeile in journal)
			{
				// The suffix is i % 100 padded to two digits. For example, 2021 gives
				// "Journal21.csv" and 2005 gives "Journal05.csv". Backslashes become slashes
				// because the DTD expects relative URLs with forward slashes.
				var z = zeile.Replace("Journal06.csv", (path + "Journal" + (i % 100).ToString("00") + ".csv").Replace("\\", "/"));
				// Only the Name line contains "Journal<". The description ends in a lowercase
				// "journal<", which the case-sensitive Replace leaves unchanged.
				z = z.Replace("Journal<", $"Journal {i}<");
				// Every template line passes through all four Replace calls, and lines without a
				// placeholder come out unchanged.
				z = z.Replace("20000101", $"{i}0101");
				z = z.Replace("20021231", $"{i}1231");
				index.Add(z);
			}

			foreach (var zeile in susa)
			{
				// Same rewrite for the SuSa table: the URL uses the spelling "Susa", while the
				// Name placeholder is "SuSa".
				var z = zeile.Replace("Susa06.csv", (path + "Susa" + (i % 100).ToString("00") + ".csv").Replace("\\", "/"));
				z = z.Replace("SuSa<", $"SuSa {i}<");
				z = z.Replace("20000101", $"{i}0101");
				z = z.Replace("20021231", $"{i}1231");
				index.Add(z);
			}

			foreach (var zeile in fest)
			{
				// Same rewrite for the Fest table. "Festschreibungsliste<" does not contain
				// "Fest<", so only the Name line changes.
				var z = zeile.Replace("Fest06.csv", (path + "Fest" + (i % 100).ToString("00") + ".csv").Replace("\\", "/"));
				z = z.Replace("Fest<", $"Fest {i}<");
				z = z.Replace("20000101", $"{i}0101");
				z = z.Replace("20021231", $"{i}1231");
				index.Add(z);
			}

			foreach (var zeile in adr)
			{
				// Same rewrite for the Stamm table. "Stammdaten<" does not contain "Stamm<", so
				// only the Name line changes.
				var z = zeile.Replace("Stamm06.csv", (path + "Stamm" + (i % 100).ToString("00") + ".csv").Replace("\\", "/"));
				z = z.Replace("Stamm<", $"Stamm {i}<");
				z = z.Replace("20000101", $"{i}0101");
				z = z.Replace("20021231", $"{i}1231");
				index.Add(z);
			}
		}

		index.AddRange(xmlend);
		// The index comes first, then the DTD under the fixed name used in the DOCTYPE line, and
		// Erstelle appends both after the CSVs.
		return new List<(string, List<string>)>
		{
			(idxFilename, index),
			("gdpdu-01-08-2002.dtd", dtd)
		};
	}
}
