/*
 * Builds the text of an E-Bilanz XBRL submission and a readable protocol for one company.
 * Initialize loads the accounts, bookings and postings, builds a SaldoLookup from them and fetches
 * the parameters. After that, GetFullXml joins the XML from the head, the Nutzdaten start, the
 * balance sheet, fixed assets, income statement, capital account and reconciliation parts, then
 * the footnote and the footer. Each part is appended to one StringBuilder in a fixed order, so the
 * elements nest correctly. Some placeholders, such as [EVUSE], are filled in afterwards by string
 * replacement on the whole buffer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.Auswertung.Builder
{
    /// <summary>
    /// https://www.xbrl.de/Informationen/BMF/E-Bilanz.htm#Best%C3%A4tigung
    /// Anleitung zum Prüfen einer Datei:
    /// 1. Unternehmen aufrufen und E-Bilanzdatei bauen
    /// 2. xsd-Download Tool maschinell
    /// https://taxonomien.xbrl.de/G+V+-+Gewinn-+und+Verlustrechnung/   
    /// Hier sind alle Themen, (die auch oben angeklickt werden können )
    /// Downloaden in einen Ordner Outputpath
    /// 3. https://tfv.xbrl.org/  . Dann die Schaltfläche "Taxnoomy Xsd und Entrypoints und Outputpath ( Ordner im Eregbnis des 1. Schritts )
    /// dann ausführen drücken. Chromium-Browser erstellt einen Ordner mit einigen Dateien, insbesondere die Ergebnisdatei JSON.txt.
    /// Dann auf https://lab.xwiki.org/xwiki/bin/view/XBRL/EBilanzTestSet/  den EntrypointMapping.json hochladen und schon hast du die 
    /// Bilanz mit der entsprechenden Einreichungsstelle. Die IDEA im nachfolgenden Schritt muss evtl. auf diese Stelle verweisen.
    /// 4. Download des IDEAProject Eclipsebasiert von Diaku
    /// https://www.diaku-software.de/CMS/download/idea-project/idea_diaku-project_indt-andit_2021_10_229_com.zip
    /// https://www.diaku-software.de/idea-project-solutions/
    /// dort muss eine einfachst COnsole nach dem Handbuch erstellt werden. Dann ist es ein Eclipae Projekt und  muss  passend über File->Open Projekt from File
    /// geöffnet werden. Die Klasse.java kann gleich ablaufen. Sie liest das Verzeichnis ein und erstellt die Eclipse Parameter wie Grafik / Excel etc
    ///  Der Prüfbericht Erstellung der E-Bilanz kann dann mit der Version 2021.10.x geprüft werden
    ///  Auch der FinanzDesktop kann nunmehr den Bericht erzeugen
    /// </summary>
    public partial class BilanzBuilder
    {
        private const long AktPassGrenze = 20000;
        /// <summary>
        /// Returned unchanged as the third element of the GetFullXml result, next to the XML and
        /// the protocol.
        /// </summary>
        private const string TemplateDatenartVersion = "Bilanz_6.2";

        private const string TemplateSchemaDatum = "2018-04-01";

        /// <summary>
        /// Closes, from innermost to outermost, the elements opened by _header and _nutzdaten, so
        /// it must be the last text appended.
        /// </summary>
        private const string TemplateFootXml =
            "</xbrli:xbrl>\n</ebilanz:EBilanz>\n</Nutzdaten>\n</Nutzdatenblock>\n</DatenTeil>\n";

        /// <summary>
        /// Both amounts are readonly and set to zero in the constructor; GetFullXml compares them
        /// with zero to decide what replaces the [EVUSE] placeholder for corporations.
        /// </summary>
        private readonly decimal _dividends;
        private readonly decimal _legalRes;

        /// <summary>
        /// Services passed in through the constructor; GetFullXml and GetHeadXml read company data,
        /// tax number data and accounts through them.
        /// </summary>
        private readonly IKontenService _kontenService;
        private readonly IRegisteryService _registeryService;
        private readonly IBuchungService _buchungService;
        private readonly IParamService _paramService;
        private readonly IStammdatenService _stammDatenService;
        private readonly IFinanzamtService _finanzamtService;

        /// <summary>
        /// A default Param until Initialize replaces it with the value read from the parameter
        /// service.
        /// </summary>
        private Param _param;

        /// <summary>
        /// Running amounts for intangible, tangible and financial fixed assets, plus their Eb
        /// counterparts; they start at zero per instance and Initialize does not reset them.
        /// </summary>
        private decimal _alltan = 0;
        private decimal _allfin = 0;
        private decimal _allintan = 0;
        private decimal _alltanEb = 0;
        private decimal _allintanEb = 0;
        private decimal _allfinEb = 0;

        /// <summary>
        /// Set by GetFullXml when a reconciliation entry with a non-zero account and amount points
        /// to an existing account; it decides whether reconciliation XML and protocol are added.
        /// </summary>
        private bool _hbst;

        /// <summary>
        /// Input data set by Initialize; until then the constructor's empty collections stand in,
        /// so reads see empty data rather than null.
        /// </summary>
        private SortedDictionary<long, KontoPosten> _posten;
        private IReadOnlyList<Bu> _buchungen;
        private IReadOnlyList<Kto> _konten;
        private SaldoLookup _salden;

        /// <summary>
        /// Transfer header template; [empfaenger], [produktname] and [lieferant] are filled in by
        /// GetHeadXml on a copy, so the field itself stays unchanged between calls.
        /// </summary>
        private readonly string _header =
            "<DatenTeil>\n<Nutzdatenblock>\n<NutzdatenHeader version=\"11\">\n<NutzdatenTicket>0001</NutzdatenTicket> \n<Empfaenger id=\"F\">[empfaenger]</Empfaenger> \n<Hersteller>\n<ProduktName>[produktname]</ProduktName> \n<ProduktVersion>10.1</ProduktVersion> \n</Hersteller>\n<DatenLieferant>[lieferant]</DatenLieferant> \n</NutzdatenHeader>\n";

        /// <summary>
        /// Only stores the services and creates empty working data; Initialize must run before
        /// GetFullXml to supply real accounts, bookings and parameters.
        /// </summary>
        public BilanzBuilder(IKontenService kontenService, IRegisteryService registeryService,
            IBuchungService buchungService, IParamService paramService, IStammdatenService stammDatenService,
            IFinanzamtService finanzamtService)
        {

            _stammDatenService = stammDatenService;
            _finanzamtService = finanzamtService;
            _paramService = paramService;
            _registeryService = registeryService;
            _buchungService = buchungService;
            _kontenService = kontenService;
            _dividends = 0;
            _legalRes = 0;
            _posten = new SortedDictionary<long, KontoPosten>();
            _buchungen = new List<Bu>();
            _konten = new List<Kto>();
            _salden = new SaldoLookup();
            _param = new Param();
        }

        /// <summary>
        /// Element prefix for the de-gaap-ci taxonomy, matching the xmlns:de-gaap-ci declaration in
        /// the _nutzdaten template.
        /// </summary>
        private string Namespace => "de-gaap-ci:";

        /// <summary>
        /// Replaces all working data in one step, so a single builder can be reused for another
        /// data set by calling it again.
        /// </summary>
        public async Task Initialize(
            IReadOnlyList<Kto> konten,
            IReadOnlyList<Bu> buchungen,
            SortedDictionary<long, KontoPosten> posten)
        {
            _posten = posten;
            _buchungen = buchungen;
            _konten = konten;
            // The saldo lookup is rebuilt from the new accounts and bookings, so it never mixes
            // data from an earlier call.
            _salden = new SaldoLookup(konten, buchungen);
            // ConfigureAwait(false) is used on every await here, so the code after an await does
            // not depend on the caller's synchronization context.
            _param = await _paramService.Get().ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the full XML, the combined protocol and TemplateDatenartVersion, or a failed
        /// result as soon as any part fails. The testmerker flag only decides whether the
        /// knprotocol text is added to the protocol.
        /// </summary>
        public async Task<Result<(string, string, string)>> GetFullXml(bool testmerker)
        {
            var fst = await _stammDatenService.GetFst().ConfigureAwait(false);
            
            decimal stuGewinn = 0;
            bool mitFpl = false;
            var stuprotocol = "";
            var avprotokoll = "";

            try
            {
                // The reconciliation entries are scanned first, because their sum is needed later
                // by GetFplXml and the _hbst flag decides whether GetUeberleitungsrechnung runs.
                var ued = new UeberleitungsDaten();
                foreach (var ud in ued)
                {
                    // Entries without an account number or with a zero amount count neither toward
                    // the flag nor toward the sum.
                    if (ud.Konto == 0 || ud.Umsatz == decimal.Zero)
                    {
                        continue;
                    }

                    // One entry whose account exists is enough to switch _hbst on; later misses do
                    // not switch it off again.
                    var kto = await _kontenService.GetKto(ud.Konto).ConfigureAwait(false);
                    if (kto != null)
                    {
                        _hbst = true;
                    }
                    
                    // The amount is added whether or not the account exists. Example: entries
                    // (4400, 100), (0, 50) and (4500, 0) give stuGewinn = 100.
                    stuGewinn += ud.Umsatz;
                }
            }
            catch
            {
                // Any exception during the scan leaves _hbst false, while stuGewinn keeps whatever
                // was summed before the failure.
                _hbst = false;
            }


            // The head must succeed first, because it checks that the tax number is present and
            // valid; its text is the start of the buffer.
            var fileresult = await GetHeadXml(fst).ConfigureAwait(false);
            if (!fileresult.Success)
            {
                return Result.Fail<string>(fileresult.Error);
            }

            var sb = new StringBuilder(fileresult.Value);
            // The Nutzdaten start carries the placeholders, such as [EVUSE], that are replaced on
            // the whole buffer further down.
            var nutzdaten = await GetNutzdatenAnfangXml(fst).ConfigureAwait(false);
            if (!nutzdaten.Success)
            {
                return Result.Fail<string>(nutzdaten.Error);
            }

            sb.Append(nutzdaten.Value);

            // The balance sheet part returns XML and protocol text; the protocol text becomes the
            // start of the combined protocol.
            var bresult = await GetBilanzXml(fst).ConfigureAwait(false);
            if (!bresult.Success)
            {
                return Result.Fail<string>(bresult.Error);
            }

            (var basXml, var bprotocol) = bresult.Value;
            sb.Append(basXml);

            // When no asset schedule is wanted, nil facts are written for the four fixed-asset
            // contexts that the _nutzdaten template always declares.
            if (!GetBilParam().AnlageVerzeichnis)
            {
                sb.Append("<de-gaap-ci:all xsi:nil=\"true\" contextRef=\"D-BAL-bs.ass.fixAss-dim_taxBal\" unitRef=\"EUR\"/>\n");
                sb.Append("<de-gaap-ci:all xsi:nil=\"true\" contextRef=\"D-BAL-bs.ass.fixAss.intan-dim_taxBal\" unitRef=\"EUR\"/>\n");
                sb.Append("<de-gaap-ci:all xsi:nil=\"true\" contextRef=\"D-BAL-bs.ass.fixAss.tan-dim_taxBal\" unitRef=\"EUR\"/>\n");
                sb.Append("<de-gaap-ci:all xsi:nil=\"true\" contextRef=\"D-BAL-bs.ass.fixAss.fin-dim_taxBal\" unitRef=\"EUR\"/>\n");
            }
            else
            {
                (var av, avprotokoll) = await GetAv(fst).ConfigureAwait(false);
                // Otherwise GetAv supplies the schedule XML, and its protocol text is added at the
                // very end of the protocol.
                sb.Append(av);
            }

            // For GKG and KG the tag name is swapped across everything appended so far, which
            // takes in the balance sheet XML.
            if (GetRechtsform() == "GKG" || GetRechtsform() == "KG")
            {
                sb = sb.Replace("<bs.eqLiab.equity.subscribed.privateAccountSP.netIncome>",
                    "<bs.eqLiab.equity.subscribed.limitedLiablePartners.netIncome>");
            }

            if (GetRechtsform() == "ASG")
            {
                // For ASG only the protocol label changes; the XML is left as it is.
                bprotocol = bprotocol.Replace("Kommanditkapital", "Stiller Gesells.");
            }

            // A balance protocol that starts with "Fehler" stops the run with an empty error
            // message, even though the XML is already built.
            if (bprotocol.StartsWith("Fehler"))
            {
                return Result.Fail<string>("");
            }


            var protocol = bprotocol;

            // The income statement returns three texts: XML for the buffer, protocol text, and a
            // separate knprotocol used only in test mode.
            var gresult = await GetGuvXml(fst).ConfigureAwait(false);
            if (!gresult.Success)
            {
                return Result.Fail<string>(gresult.Error);
            }
            (var fpl, var fplXml, var knprotocol) = gresult.Value;
            sb.Append(fpl);

            var rf = GetRechtsform();

            // [EVUSE] appears once in the report element list of the Nutzdaten start. Only a
            // corporation with non-zero dividends or legal reserves gets it empty; every other
            // case marks the element nil.
            if (GetBilParam().IsKap(rf))
            {
                if (_dividends != decimal.Zero || _legalRes != decimal.Zero)
                {
                    sb = sb.Replace("[EVUSE]", "");
                }
                else
                {
                    sb = sb.Replace("[EVUSE]", "xsi:nil=\"true\"");
                }
            }
            else
            {
                sb = sb.Replace("[EVUSE]", "xsi:nil=\"true\"");
            }


            // The cost of goods part gets its own newline, so the next part starts on a fresh
            // line.
            sb.Append(GetCogsXml(fst));
            sb.Append('\n');

            protocol += "\n";

            // The heading is written before the income statement protocol, so the protocol reads
            // balance sheet first, then income statement.
            protocol += "      Gewinn- und Verlustrechnung\n";
            protocol += fplXml;

            (var fplXmlE, var fplprotocol) = await GetFplXml(fst, stuGewinn).ConfigureAwait(false);
            // GetFplXml receives the reconciliation sum from the scan at the start, so the scan
            // must come before this call.
            sb.Append(fplXmlE);

            // The capital account part is only written for fiscal years that begin in 2015 or
            // later.
            if (fst.WjAnfang.Year >= 2015)
            {
                sb.Append(GetKkeXml(fst));
            }

            sb.Append(GetIncomeUseXml(fst));

            // A protocol longer than 10 characters counts as real content. This sets mitFpl, which
            // is passed to the reconciliation part.
            if (fplprotocol.Length > 10)
            {
                mitFpl = true;
            }

            // The reconciliation XML is only built and appended when the scan found an existing
            // account, and a failure here fails the whole run.
            if (_hbst)
            {
                var stuResult = await GetUeberleitungsrechnung(fst, mitFpl).ConfigureAwait(false);
                if (!stuResult.Success)
                {
                    return Result.Fail<string>(stuResult.Error);
                }

                (var stuXml, stuprotocol) = stuResult.Value;
                sb.Append(stuXml);
            }

            // The footnote goes before the footer, because the footer closes the xbrl element that
            // holds all facts.
            sb.Append(await GetFootNote().ConfigureAwait(false));
            sb.Append(GetFootXml());
            protocol += "\n";

            // The protocol order is: balance sheet, income statement, reconciliation (only when
            // _hbst), then the fpl and knprotocol texts, and the asset schedule text last.
            if (_hbst)
            {
                protocol += stuprotocol;
                protocol += "\n";
            }

            protocol += fplprotocol;

            // knprotocol is added only in test mode and only when it has more than 10 characters.
            if (testmerker)
            {
                if (knprotocol.Length > 10)
                {
                    protocol += "\n";
                    protocol += knprotocol;
                }
            }

            protocol += avprotokoll;

            // The XML buffer is turned into a string only here, after all replacements are done.
            return Result.Ok((sb.ToString(), protocol, TemplateDatenartVersion));
        }
        /// <summary>
        /// Fills in the transfer header. It checks the stored tax number, converts it through the
        /// Finanzamt service using the office number and postcode, and puts the first four
        /// characters of the result into Empfaenger.
        /// </summary>
        private async Task<Result<string>> GetHeadXml(Fst fst)
        {
            var header = _header;
            var stnr = fst.MandantenAdresse.StNr;
            // Numbers shorter than 8 characters are rejected before the service is asked to
            // convert them.
            if (stnr.Length < 8)
            {
                return Result.Fail<string>("Steuernummer ist nicht eingetragen.");
            }

            // The conversion needs the office number and the postcode as well as the raw number; a
            // failed conversion passes the service's error on unchanged.
            var eresult = await _finanzamtService.GetElsterStNr(stnr, fst.MandantenAdresse.FaNr,
                fst.MandantenAdresse.Anschrift.Plz).ConfigureAwait(false);
            if (!eresult.Success)
            {
                return Result.Fail<string>(eresult.Error);
            }

            stnr = eresult.Value;
            // The converted number is checked again, because the conversion can still give back
            // something too short.
            if (stnr.Length < 8)
            {
                return Result.Fail<string>("Steuernummer ist nicht eingetragen oder falsch.");
            }

            // The company name goes through MakeXml before it is placed inside the DatenLieferant
            // element.
            var empname = MakeXml(fst.MandantenAdresse.Name);

            // For ArtPers "SB" the fourth line of the first partner's note is used, or the last
            // line if the note has fewer than four lines. It replaces the number only if it is
            // exactly 4 characters long. Example: a note of "a\nb\nc\n1234" gives "1234".
            if (GetBilParam().ArtPers == "SB")
            {
                var x = fst.Gesellschafter[0].Item1.Notiz.Split('\n');
                var y = x.Length < 4 ? x.LastOrDefault() ?? "" : x[3];
                if (y.Length == 4)
                {
                    stnr = y;
                }
            }

            // ELSTER sieht die Software erst mal als eigenständig an und benötigt die Herstellerbezeichnung
            header = header.Replace("[lieferant]", empname);
            header = header.Replace("[produktname]", "MicroBüro");
            // Only the first four characters are used as the receiving office, so the ArtPers "SB"
            // value fills this field completely.
            header = header.Replace("[empfaenger]", stnr.Left(4));
            return Result.Ok(header);
        }

        /// <summary>
        /// The legal form code from the parameters, compared by GetFullXml and GetKkeBase with
        /// codes such as "KG", "GKG", "ASG", "GBR" and "OHG".
        /// </summary>
        private string GetRechtsform()
        {
            return GetBilParam().Rechtsform;
        }

        /// <summary>
        /// Builds one capital account context per partner, but only for GBR, OHG, ASG and GKG;
        /// corporations and all other forms get an empty string. The [stnr], [wj_start] and
        /// [wj_end] placeholders are the same ones used in the _nutzdaten template.
        /// </summary>
        private string GetKkeBase(Fst fst)
        {
            var sb = new StringBuilder();
            var rf = GetRechtsform();
            if (GetBilParam().IsKap(rf))
            {
                return "";
            }

            if (rf != "GBR" && rf != "OHG" && rf != "ASG" && rf != "GKG")
            {
                return "";
            }

            var gz = fst.Gesellschafter;
            for (var i = 0; i < gz.Count; i++)
            {
                // Partners are numbered from 1 in list order. Index 0 gives id "KKE-G1" with key
                // "0001", and index 11 gives "KKE-G12" with key "0012".
                var gskid = $"KKE-G{i + 1}";
                var gnr = $"{(i + 1).ToString()}".PadLeft(4, '0');

                sb.Append($"<xbrli:context id=\"{gskid}\">\n");
                sb.Append("<xbrli:entity>\n");
                sb.Append("<xbrli:identifier scheme=\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier>\n");
                sb.Append("</xbrli:entity>\n");
                sb.Append("<xbrli:period>\n");
                sb.Append("<xbrli:startDate>[wj_start]</xbrli:startDate>\n");
                sb.Append("<xbrli:endDate>[wj_end]</xbrli:endDate>\n");
                sb.Append("</xbrli:period>\n");
                sb.Append("<xbrli:scenario>\n");
                sb.Append(
                    "<xbrldi:explicitMember dimension=\"de-gaap-ci:dim_kindsOfEquityAccounts\">de-gaap-ci:table.kke.allKindsOfEquityAccounts</xbrldi:explicitMember>\n");
                sb.Append(
                    "<xbrldi:explicitMember dimension=\"de-gaap-ci:dim_taxTrans\">de-gaap-ci:dim_taxBal</xbrldi:explicitMember>\n");
                sb.Append("<xbrldi:typedMember dimension=\"de-gaap-ci:dim_partnerKey\">\n");
                sb.Append($"<de-gaap-ci:dim_keyType>{gnr}</de-gaap-ci:dim_keyType>\n");
                sb.Append("</xbrldi:typedMember>\n");
                sb.Append("</xbrli:scenario>\n");
                sb.Append("</xbrli:context>\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Template for the Nutzdaten start: the stichtag, the xbrl root with its namespaces and
        /// schema references, the year contexts, the [BASE_KKE] slot, the four fixed-asset
        /// contexts, the units and the general report and company facts. The bracketed markers,
        /// such as [stnr], [wj_start], [EVUSE] and [SHAREHOLDER], are placeholders filled in by
        /// string replacement.
        /// </summary>
        private readonly string _nutzdaten = "<Nutzdaten>\n<ebilanz:EBilanz version=\"000002\" xmlns:ebilanz=\"http://rzf.fin-nrw.de/RMS/EBilanz/2016/XMLSchema\">\n<ebilanz:stichtag>[stichtag]</ebilanz:stichtag>\n<xbrli:xbrl\nxmlns:de-gcd=\"http://www.xbrl.de/taxonomies/de-gcd-2018-04-01\"\nxmlns:link=\"http://www.xbrl.org/2003/linkbase\"\nxmlns:de-gaap-ci=\"http://www.xbrl.de/taxonomies/de-gaap-ci-2018-04-01\"\nxmlns:hgbref=\"http://www.xbrl.de/2008/ref\"\nxmlns:xhtml=\"http://www.w3.org/1999/xhtml\"\nxmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\nxmlns:xbrli=\"http://www.xbrl.org/2003/instance\"\nxmlns:xbrldi=\"http://xbrl.org/2006/xbrldi\"\nxmlns:iso4217=\"http://www.xbrl.org/2003/iso4217\"\nxmlns:xlink=\"http://www.w3.org/1999/xlink\"\nxmlns:ref=\"http://www.xbrl.org/2024/ref\">\n<link:schemaRef xlink:type=\"simple\" xlink:href=\"http://www.xbrl.de/taxonomies/de-gcd-2018-04-01/de-gcd-2018-04-01-shell.xsd\"/>\n<link:schemaRef xlink:type=\"simple\" xlink:href=\"http://www.xbrl.de/taxonomies/de-gaap-ci-2018-04-01/de-gaap-ci-2018-04-01-shell-fiscal.xsd\"/>\n<xbrli:context id=\"[wjI]\">\n<xbrli:entity>\n<xbrli:identifier scheme=\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier> \n</xbrli:entity>\n<xbrli:period>\n<xbrli:instant>[wj_JA_EB]</xbrli:instant> \n</xbrli:period>\n</xbrli:context>\n<xbrli:context id=\"[wjD]\">\n<xbrli:entity>\n<xbrli:identifier scheme=\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier> \n</xbrli:entity>\n<xbrli:period>\n<xbrli:startDate>[wj_start]</xbrli:startDate> \n<xbrli:endDate>[wj_end]</xbrli:endDate> \n</xbrli:period>\n</xbrli:context>\n[BASE_KKE]\n<xbrli:context id = \"D-BAL-bs.ass.fixAss-dim_taxBal\">\n<xbrli:entity>\n<xbrli:identifier scheme =\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier>\n</xbrli:entity>\n<xbrli:period>\n<xbrli:startDate>[wj_start]</xbrli:startDate>\n<xbrli:endDate>[wj_end]</xbrli:endDate>\n</xbrli:period>\n<xbrli:scenario>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_changes.nt.ass.gross\">de-gaap-ci:bs.ass.fixAss</xbrldi:explicitMember>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_taxTrans\">de-gaap-ci:dim_taxBal</xbrldi:explicitMember>\n</xbrli:scenario>\n</xbrli:context>\n<xbrli:context id = \"D-BAL-bs.ass.fixAss.intan-dim_taxBal\">\n<xbrli:entity>\n<xbrli:identifier scheme =\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier>\n</xbrli:entity>\n<xbrli:period>\n<xbrli:startDate>[wj_start]</xbrli:startDate>\n<xbrli:endDate>[wj_end]</xbrli:endDate>\n</xbrli:period>\n<xbrli:scenario>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_changes.nt.ass.gross\">de-gaap-ci:bs.ass.fixAss.intan</xbrldi:explicitMember>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_taxTrans\">de-gaap-ci:dim_taxBal</xbrldi:explicitMember>\n</xbrli:scenario>\n</xbrli:context>\n<xbrli:context id = \"D-BAL-bs.ass.fixAss.tan-dim_taxBal\">\n<xbrli:entity>\n<xbrli:identifier scheme =\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier>\n</xbrli:entity>\n<xbrli:period>\n<xbrli:startDate>[wj_start]</xbrli:startDate>\n<xbrli:endDate>[wj_end]</xbrli:endDate>\n</xbrli:period>\n<xbrli:scenario>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_changes.nt.ass.gross\">de-gaap-ci:bs.ass.fixAss.tan</xbrldi:explicitMember>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_taxTrans\">de-gaap-ci:dim_taxBal</xbrldi:explicitMember>\n</xbrli:scenario>\n</xbrli:context>\n<xbrli:context id = \"D-BAL-bs.ass.fixAss.fin-dim_taxBal\">\n<xbrli:entity>\n<xbrli:identifier scheme =\"http://www.rzf-nrw.de/Steuernummer\">[stnr]</xbrli:identifier>\n</xbrli:entity>\n<xbrli:period>\n<xbrli:startDate>[wj_start]</xbrli:startDate>\n<xbrli:endDate>[wj_end]</xbrli:endDate>\n</xbrli:period>\n<xbrli:scenario>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_changes.nt.ass.gross\">de-gaap-ci:bs.ass.fixAss.fin</xbrldi:explicitMember>\n<xbrldi:explicitMember dimension =\"de-gaap-ci:dim_taxTrans\">de-gaap-ci:dim_taxBal</xbrldi:explicitMember>\n</xbrli:scenario>\n</xbrli:context>\n<xbrli:unit id=\"EUR\">\n<xbrli:measure>iso4217:EUR</xbrli:measure> \n</xbrli:unit>\n<xbrli:unit id=\"PURE\">\n<xbrli:measure>xbrli:pure</xbrli:measure> \n</xbrli:unit>\n<de-gcd:genInfo.doc.id.generationDate contextRef=\"[wjD]\">[today]</de-gcd:genInfo.doc.id.generationDate> \n<de-gcd:genInfo.report.id.reportType>\n<de-gcd:genInfo.report.id.reportType.reportType.JA contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.reportType>\n<de-gcd:genInfo.report.id.reportStatus>\n<de-gcd:genInfo.report.id.reportStatus.reportStatus.E contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.reportStatus>\n<de-gcd:genInfo.report.id.revisionStatus>\n<de-gcd:genInfo.report.id.revisionStatus.revisionStatus.E contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.revisionStatus>\n<de-gcd:genInfo.report.id.reportElement>\n<de-gcd:genInfo.report.id.reportElement.reportElements.B [noB] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.KKE [kke] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.EB [noEB] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.SGE [fpl] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.SGEP [fplqm] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.STU [noStu] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.GuV [noGuV] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.KS [KS] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.EV [EVUSE] contextRef=\"[wjD]\" /> \n<de-gcd:genInfo.report.id.reportElement.reportElements.BAL [BAL] contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.reportElement>\n<de-gcd:genInfo.report.id.statementType>\n<de-gcd:genInfo.report.id.statementType.statementType.[JaType] contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.statementType>\n<de-gcd:genInfo.report.id.statementType.tax>\n[tax.statementTypeTax]\n</de-gcd:genInfo.report.id.statementType.tax>\n<de-gcd:genInfo.report.id.incomeStatementendswithBalProfit contextRef=\"[wjD]\">false</de-gcd:genInfo.report.id.incomeStatementendswithBalProfit> \n<de-gcd:genInfo.report.id.accountingStandard>\n<de-gcd:genInfo.report.id.accountingStandard.accountingStandard.[noAO] contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.accountingStandard>\n<de-gcd:genInfo.report.id.specialAccountingStandard>\n<de-gcd:genInfo.report.id.specialAccountingStandard.K contextRef=\"[wjD]\"/>\n</de-gcd:genInfo.report.id.specialAccountingStandard>\n<de-gcd:genInfo.report.id.incomeStatementFormat>\n<de-gcd:genInfo.report.id.incomeStatementFormat.incomeStatementFormat.GKV contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.incomeStatementFormat>\n<de-gcd:genInfo.report.id.consolidationRange>\n<de-gcd:genInfo.report.id.consolidationRange.consolidationRange.EA contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.report.id.consolidationRange>\n<de-gcd:genInfo.report.period.fiscalYearBegin contextRef=\"[wjD]\">[wj_start]</de-gcd:genInfo.report.period.fiscalYearBegin>\n<de-gcd:genInfo.report.period.fiscalYearEnd contextRef=\"[wjD]\">[wj_end]</de-gcd:genInfo.report.period.fiscalYearEnd>\n<de-gcd:genInfo.report.period.balSheetClosingDate contextRef=\"[wjD]\">[wj_JA_EB]</de-gcd:genInfo.report.period.balSheetClosingDate>\n<de-gcd:genInfo.report.period.fiscalPreviousYearBegin contextRef=\"[wjD]\">[vwj_start]</de-gcd:genInfo.report.period.fiscalPreviousYearBegin>\n<de-gcd:genInfo.report.period.fiscalPreviousYearEnd contextRef=\"[wjD]\">[vwj_end]</de-gcd:genInfo.report.period.fiscalPreviousYearEnd>\n<de-gcd:genInfo.report.period.balSheetClosingDatePreviousYear contextRef=\"[wjD]\">[vwj_end]</de-gcd:genInfo.report.period.balSheetClosingDatePreviousYear>\n<de-gcd:genInfo.company.id.legalStatus>\n<de-gcd:genInfo.company.id.legalStatus.legalStatus.[gtyp] contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.company.id.legalStatus>\n<de-gcd:genInfo.company.id.name contextRef=\"[wjD]\">[Name]</de-gcd:genInfo.company.id.name> \n<de-gcd:genInfo.company.id.location contextRef=\"[wjD]\">[Sitz]</de-gcd:genInfo.company.id.location> \n<de-gcd:genInfo.company.id.location.street contextRef=\"[wjD]\">[Strasse]</de-gcd:genInfo.company.id.location.street> \n<de-gcd:genInfo.company.id.location.houseNo contextRef=\"[wjD]\">[HNr]</de-gcd:genInfo.company.id.location.houseNo> \n<de-gcd:genInfo.company.id.location.zipCode contextRef=\"[wjD]\">[PLZ]</de-gcd:genInfo.company.id.location.zipCode> \n<de-gcd:genInfo.company.id.location.city contextRef=\"[wjD]\">[Ort]</de-gcd:genInfo.company.id.location.city> \n<de-gcd:genInfo.company.id.location.country contextRef=\"[wjD]\">[Land]</de-gcd:genInfo.company.id.location.country>\n<de-gcd:genInfo.company.id.idNo>\n<de-gcd:genInfo.company.id.idNo.type.companyId.ST13 contextRef=\"[wjD]\">[stnr]</de-gcd:genInfo.company.id.idNo.type.companyId.ST13> \n<de-gcd:genInfo.company.id.idNo.type.companyId.STID xsi:nil=\"true\" contextRef=\"[wjD]\" /> \n</de-gcd:genInfo.company.id.idNo>\n<de-gcd:genInfo.company.id.parent>\n<de-gcd:genInfo.company.id.parent.name contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n<de-gcd:genInfo.company.id.parent.idNo/>\n</de-gcd:genInfo.company.id.parent>\n<de-gcd:genInfo.company.id.entityWithTaxablePurposeBusiness>\n<de-gcd:genInfo.company.id.entityWithTaxablePurposeBusiness.normal contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n</de-gcd:genInfo.company.id.entityWithTaxablePurposeBusiness>\n<de-gcd:genInfo.company.id.incomeClassification>\n<de-gcd:genInfo.company.id.incomeClassification.trade contextRef=\"[wjD]\"/>\n</de-gcd:genInfo.company.id.incomeClassification>\n<de-gcd:genInfo.company.id.domesticBranchOfForeignCompany>\n<de-gcd:genInfo.company.id.domesticBranchOfForeignCompany.other contextRef=\"[wjD]\" xsi:nil=\"true\"/>\n</de-gcd:genInfo.company.id.domesticBranchOfForeignCompany>\n[accordingToName][SHAREHOLDER]";
    }
}
