/*
 * Reads and changes the financial master data record (Fst) of the current fiscal year, and answers
 * questions about the client's open fiscal years. Most setters follow the same pattern. They fetch
 * Fst through GetFst, build a copy with one or a few fields replaced using a `with` expression,
 * and write that copy back through the data access provider. Setters that return Result check
 * their input first, and some also check that no postings or accounts exist; they return
 * Result.Fail without writing when a check fails. SetWjPeriode also moves the end of settlement 1
 * through the settlement service. The fiscal year queries look up the client entry whose Nr equals
 * fst.SelectedNr in the client list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using NodaTime;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;
using static Utilities.Enums.Settings;
using static Utilities.Validation;

namespace ZalnoMex.Services
{
    /// <summary>
    /// Implements IStammdatenService on top of the three injected services and keeps no state of
    /// its own between calls apart from them.
    /// </summary>
    public class StammdatenService : IStammdatenService
    {
        /// <summary>
        /// Used only by SetWjPeriode to move the end date of settlement 1.
        /// </summary>
        private readonly IAbrechnungsService _abrechnungsService;
        /// <summary>
        /// Source of the client list whose WjListe answers GetLastWj, GetNWj, GetNVorjahre and
        /// GetMandWj.
        /// </summary>
        private readonly IMandantenListeService _mandantenListeService;
        /// <summary>
        /// Every Fst read and write goes through this provider, as do the posting and account
        /// checks.
        /// </summary>
        private readonly IDataAccessProvider _db;

        public StammdatenService(IAbrechnungsService abrechnungsService, IMandantenListeService mandantenListeService,
            IDataAccessProvider db)
        {
            _abrechnungsService = abrechnungsService;
            _mandantenListeService = mandantenListeService;
            _db = db;
        }

        /// <summary>
        ///     Gibt den gesamten Datensatz der Finanzstammdaten für das aktuelle Wj zurück.
        /// </summary>
        /// <returns>Task&lt;Fst&gt;.</returns>
        public async Task<Fst> GetFst() => await _db.GetFst().ConfigureAwait(false);

        /// <summary>
        ///     Setzt den Ustva-Zeitraum.
        /// </summary>
        /// <param name="modus">0 für monatlich, 1 für vierteljährlich.</param>
        public async Task<Result> SetUstvaZeitraum(byte modus)
        {
            // Any value other than 0 or 1 (for example 2) fails here before Fst is read, so the
            // stored record stays untouched.
            if (!modus.IsIn(0, 1))
                return Result.Fail($"Gueltige Werte sind nur 0 oder 1, nicht aber {modus}.");
            // The awaited record is copied with only UstvaZeitraum replaced. Nothing is stored
            // until UpdateFst writes the copy.
            var fst = await GetFst().ConfigureAwait(false) with
                      {
                          UstvaZeitraum = modus
                      };
            await UpdateFst(fst).ConfigureAwait(false);
            return Result.Ok();
        }

        /// <summary>
        ///     Setzt Standardfälligkeit sowie die Anzahl zusätzlicher Tage in den einzelnen Mahnstufen.
        /// </summary>
        /// <param name="faellig">Anzahl der Tage für Fälligkeit</param>
        /// <param name="mahn">Liste der Anzahl der Tage für die Mahnstufen 1-3.</param>
        /// <param name="mahnZinssatz">Verzugszinssatz</param>
        /// <param name="zinsAbMahnstufe">Stufe zu der die Verzugszinsen beginnen.</param>
        /// <returns>Task.</returns>
        public async Task<Result> SetMahnTage(int faellig, Mahntage mahn, decimal mahnZinssatz, byte zinsAbMahnstufe)
        {
            // The bounds are inclusive: 0 and 365 pass and 366 fails. mahnZinssatz and
            // zinsAbMahnstufe go through without any range check.
            if (faellig is < 0 or > 365)
                return Result.Fail("Standardfälligkeit muss zwischen 0 und 365 Tagen betragen.");
            // Only the first three entries of mahn (index 0 to 2) are checked. The message reports
            // the level as i + 1, so index 0 is dunning level 1.
            for (var i = 0; i < 3; i++)
                if (mahn[i] is < 0 or > 365)
                    return Result.Fail($"Zeitraum für Mahnstufe {i + 1} muss zwischen 0 und 365 Tagen betragen.");
            // All four dunning values are replaced in a single copy, so they are stored together
            // by one UpdateFst call.
            var fst = await GetFst().ConfigureAwait(false) with
                      {
                          Faelligkeit     = faellig,
                          MahnTage        = mahn,
                          MahnZinssatz    = mahnZinssatz,
                          ZinsAbMahnstufe = zinsAbMahnstufe
                      };
            await UpdateFst(fst).ConfigureAwait(false);
            return Result.Ok();
        }

        /// <summary>
        ///     Setzt die Anschrift für die Kopfzeile auf Druckformularen.
        ///     Die Listenbezeichnung am Dateikopf muss ebenfalls angpasst werden.
        /// </summary>
        /// <param name="adr">Adresse</param>
        /// <returns>Task.</returns>
        public async Task<Result> SetAdrMa(Adresse adr)
        {
            // Fst is read before validation. adr.Name must not be null, because its Length is
            // read. A name of 21 characters fails, and so does any name that ContainsString
            // reports as matching the character list.
            var fst = await GetFst().ConfigureAwait(false);
            if (adr.Name.Length > 20 || adr.Name.ContainsString("@*~#\"%\\!^°_µ|<>´`{[]}§³²?"))
                return Result.Fail("Der Listenname (Kurzname) des Mandanten darf höchstens 20 Buchstaben lang sein " +
                                   "und darf keine Sonderzeichen enthalten.");
            // Only MandantenAdresse is replaced. A failed check above returns before anything is
            // written.
            await UpdateFst(fst with
                            {
                                MandantenAdresse = adr
                            })
                .ConfigureAwait(false);
            return Result.Ok();
        }

        /// <summary>
        ///     Prüft, ob alle Abrechnungen angezeigt werden.
        /// </summary>
        /// <returns>Task&lt;bool&gt;.</returns>
        public async Task<bool> GetShowAllAbr()
        {
            var fst = await GetFst().ConfigureAwait(false);
            return fst.ShowAllAbr;
        }

        /// <summary>
        ///     Setzt einen Wert als Einstellung innerhalb der Finanzstammdaten.
        /// </summary>
        /// <typeparam name="T">Typ</typeparam>
        /// <param name="exp">Einstellung, die gesetzt werden soll.</param>
        /// <param name="value">Wert</param>
        public async Task Set<T>(Expression<Func<Fst, T>> exp, T value)
        {
            // Writes a single field chosen by the expression, for example Set(x => x.ShowKst,
            // true). It calls SetFstField directly instead of reading and writing the whole
            // record.
            await _db.SetFstField(exp, value).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the passed record in full. The callers build it from a GetFst result with their
        /// changes applied.
        /// </summary>
        public async Task UpdateFst(Fst fst)
        {
            await _db.UpdateFst(fst).ConfigureAwait(false);
        }

        /// <summary>
        ///     Setzt eine neue Einstellung in den Stammdaten.
        /// </summary>
        /// <param name="welches">Settings-Aufzählung, die die geänderte Einstellung festlegt.</param>
        /// <param name="wert">Wert, den die geänderte Einstellung führen soll.</param>
        public async Task<Result> SetFstFlag(Settings welches, bool wert)
        {
            // The empty `with` produces a plain copy. The switch below then replaces at most one
            // of its fields.
            var fst = await GetFst().ConfigureAwait(false) with
                      {
                      };
            // Each Settings member maps to one Fst field. CapitalsMode stores the bool converted
            // by ToByte, AllowInkrBel writes InkrBeleg and ShowAbr writes ShowAllAbr. Any member
            // not listed falls to `_ => fst`, which writes the unchanged copy.
            await _db.UpdateFst(welches switch
                                {
                                    SammlerAufloesen => fst with
                                                        {
                                                            SammlerAufloesen = wert
                                                        },
                                    KontenSperren => fst with
                                                     {
                                                         KontenSperren = wert
                                                     },
                                    CapitalsMode => fst with
                                                    {
                                                        CapitalsMode = wert.ToByte()
                                                    },
                                    VkrBeleg => fst with
                                                {
                                                    VkrBeleg = wert
                                                },
                                    AllowInkrBel => fst with
                                                    {
                                                        InkrBeleg = wert
                                                    },
                                    Umlagesaetze => fst with
                                                    {
                                                        Umlagesaetze = wert
                                                    },
                                    KontoAkt => fst with
                                                {
                                                    KontoAkt = wert
                                                },
                                    BewirtungUeber70 => fst with
                                                        {
                                                            BewirtungUeber70 = wert
                                                        },
                                    Estg43 => fst with
                                              {
                                                  Estg43 = wert
                                              },
                                    ShowAbr => fst with
                                               {
                                                   ShowAllAbr = wert
                                               },
                                    ShowKst => fst with
                                               {
                                                   ShowKst = wert
                                               },
                                    ShowTransferFields => fst with
                                                          {
                                                              ShowTransferFields = wert
                                                          },
                                    _ => fst
                                })
                .ConfigureAwait(false);
            // Returns Ok for every Settings value, including members that changed nothing.
            return Result.Ok();
        }

        /// <summary>
        ///     Setzt, ob eingehende Zahlungen auf Debitorenkonten zum nächstegelegenen Rechnungsbetrag <br />
        ///     zusammengedrückt werden sollen.
        /// </summary>
        public async Task SetSammlerAufloesen(bool newSammlerAufloesen)
        {
            // Same write as SetFstFlag with SammlerAufloesen, but without a Result.
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    SammlerAufloesen = newSammlerAufloesen
                                })
                .ConfigureAwait(false);
        }


        /// <summary>
        ///     Schaltet die Kostenstellenfunktion ein oder aus.
        /// </summary>
        /// <param name="enabled">Ob die Kstfunktion eingeschaltet ist.</param>
        public async Task EnableKst(bool enabled)
        {
            // Only IsKst changes. No check is made before switching cost centres on or off.
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    IsKst = enabled
                                })
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     Setzt das Personenkontensplitting auf Debitorenkonten und Kreditorenkonten.
        ///     Nur möglich, solange weder Buchungen noch Konten vorhanden sind.
        /// </summary>
        /// <param name="persSplit">0 oder 1.</param>
        public async Task<Result> SetPersSplit(byte persSplit)
        {
            // The checks run in this order: postings, then accounts, then the value. With postings
            // present, even an invalid persSplit gets the postings message.
            if (await _db.AnyBuchungen().ConfigureAwait(false))
                return Result.Fail("Sie können das Personenkontensplitting nur dann ändern, wenn Sie noch keine " +
                                   "Buchungen eingegeben haben.");
            if ((await _db.GetKonten().ConfigureAwait(false)).Any())
                return Result.Fail("Sie können das Personenkontensplitting nur dann ändern, " +
                                   "wenn Sie noch keine Konten angelegt haben.");
            if (!persSplit.IsIn(0, 1))
                return Result.Fail("Sie müssen entweder 0 oder 1 als Personenkontensplitting benutzen.");
            // Reached only with no postings, no accounts and a value of 0 or 1.
            var fst = await GetFst().ConfigureAwait(false) with
                      {
                          PersSplit = persSplit
                      };
            await UpdateFst(fst).ConfigureAwait(false);
            return Result.Ok();
        }

        /// <summary>
        ///     Setzt, ob Ausgabe auf Buchungsjournal, GuV und Summen-/Saldenliste nach vereinbahrten Entgelt (0) <br />
        ///     oder Ist-Besteuerung (1) errechnet wurden/werden.
        /// </summary>
        public async Task SetUstIst(bool ustIst)
        {
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    UstIst = ustIst
                                })
                .ConfigureAwait(false);
        }

        /// <summary>
        ///     Setzt Beginn und Ende des Geschäftjahres.
        /// </summary>
        /// <param name="von">Geschaeftsjahr Beginn</param>
        /// <param name="bis">Geschaeftsjahr Ende</param>
        public async Task<Result> SetWjPeriode(LocalDate von, LocalDate bis)
        {
            // The settlement list, the current settlement number and Wj used further down all come
            // from this one snapshot.
            var fst = await GetFst().ConfigureAwait(false);
            // An unchanged period returns Ok before any validation, so stored values that would
            // now fail are accepted again.
            if (fst.WjAnfang == von && fst.WjEnde == bis) return Result.Ok();
            // Only the start year is range-checked here. The end is bounded through the one-year
            // rules below.
            if (von.Year is < 1990 or > 2100)
                return Result.Fail("Ungültes Datum für Beginn/Ende des Wirtschaftsjahres angegeben.");
            // Example: von 01.01.2023 gives einJahrSpaeter 01.01.2024. A bis of 02.01.2024 fails
            // at the first check, 01.01.2024 fails at the second check, and 31.12.2023 passes
            // both.
            var einJahrSpaeter = von.PlusYears(1);
            if (bis > einJahrSpaeter)
                return Result.Fail("Das Wirtschaftsjahr darf sich nicht über mehr als ein Jahr erstrecken.");
            if (bis == einJahrSpaeter)
                return Result.Fail("Das Wirtschaftsjahr ist genau einen Tag zu lang. " +
                                   "Es darf sich nicht über einen Zeitraum erstrecken, der größer als ein Jahr ist.");
            // Runs when either date lies outside year Wj. Example with Wj 2023: 01.07.2023 to
            // 30.06.2024 passes because it contains 31.12.2023, while 01.01.2024 to 31.12.2024
            // fails because von lies after it.
            if (bis.Year != fst.Wj || von.Year != fst.Wj)
            {
                var jahresende = new LocalDate(fst.Wj, 12, 31);
                if (von > jahresende || bis < jahresende)
                    return Result.Fail($"Da Beginn/Ende des Wj nicht in {fst.Wj} liegt, muss zumindest der 31.12.{fst.Wj} " +
                                       $"zwischen Beginn und Ende liegen.");
            }

            // Catches a reversed or empty range, such as von equal to bis within year Wj, which
            // the earlier checks let through.
            if (von >= bis)
                return Result.Fail("Das Wirtschaftsjahr kann nicht enden bevor es begonnen hat (von<bis).");
            var aktabr = fst.AktAbrNr;
            // Every settlement whose end date lies inside [von, bis] is skipped. Any other
            // settlement either triggers the automatic adjustment or stops the whole change.
            foreach (var abr in fst.AbrAr)
            {
                var dt = abr.Bis;
                if (dt >= von && dt <= bis) continue;
                // Automatic adjustment needs three things: the last settlement number is 1, no
                // postings exist, and the current settlement (aktabr) is 1. AnyBuchungen is
                // queried again for every settlement that lies outside the range.
                var changeOk = fst.GetLastAbrNr() == 1 && !await _db.AnyBuchungen().ConfigureAwait(false);
                if (changeOk && aktabr == 1)
                    try
                    {
                        // Settlement 1 is moved to the last day of von's month. Example: von
                        // 15.07.2023 gives 31.07.2023, because the day count for the month comes
                        // from GetDaysInMonth.
                        var dt2 = new LocalDate(von.Year, von.Month,
                                                CalendarSystem.Iso.GetDaysInMonth(von.Year, von.Month));
                        await _abrechnungsService.SetAbrBis(aktabr, dt2).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        // Any exception from SetAbrBis becomes a Fail, and its message is appended
                        // after a blank line.
                        return Result.Fail("Ende der Abrechnung 1 liegt außerhalb von WJ-Beginn/-Ende. " +
                                           $"Automatische Anpassung des Abrechnungsdatums war nicht möglich." +
                                           "\n\n" + e.Message);
                    }
                else
                    return Result.Fail($"Ende der Abrechnung {abr.Nr} ({dt.ToShortDateString()}) liegt außerhalb " +
                                       $"von WJ-Beginn/-Ende. Ändern nicht möglich. " +
                                       $"Abhilfe: Zunächst Abrechnungsende mit <Abrechnung> " +
                                       $"<Zeitraum setzen> anpassen.");
            }

            // The first posting dated before von or after bis blocks the change, and the message
            // names its number and settlement.
            var bu = (await _db.GetBuchungen().ConfigureAwait(false)).FirstOrDefault(x => x.Date < von || x.Date > bis);
            if (bu != null)
            {
                return Result.Fail($"Buchung {bu.Nummer} (Abr. {bu.Abr}) liegt außerhalb des angegebenen WJ-Beginn/-Ende. " +
                                   $"Änderung daher nicht möglich.");
            }

            // When the start date changes, the current settlement is reset to 1 and stored first.
            // Then settlement 1 ends on the last day of von's month, for example 28.02.2024 for a
            // von in February 2024.
            if (fst.WjAnfang != von)
            {
                var month = von.Month;
                var year  = von.Year;
                var end   = new LocalDate(year, month, CalendarSystem.Iso.GetDaysInMonth(year, month));
                fst = fst with
                    {
                        AktAbrNr = 1
                    };
                await UpdateFst(fst).ConfigureAwait(false);
                await _abrechnungsService.SetAbrBis(1, end).ConfigureAwait(false);
            }
            // Reads Fst again so that the final copy builds on what SetAbrBis and the write above
            // stored, not on the older local copy.
            fst = await GetFst().ConfigureAwait(false);

            // Start and end are written together in one final update, after every check has
            // passed.
            await UpdateFst(fst with
                            {
                                WjAnfang = von, WjEnde = bis
                            })
                .ConfigureAwait(false);
            return Result.Ok();
        }

        /// <summary>
        ///     Setzt die Stellenanzahl des Kontenrahmens. <br />
        ///     Nur möglich, wenn noch keine Konten angelegt sind.
        /// </summary>
        /// <param name="stellen">Anzahl Stellen</param>
        public async Task<Result> SetStellen(byte stellen)
        {
            // Accounts and Fst are both read before any check. Any existing account, whether
            // personal or general ledger, blocks the change.
            var konten = await _db.GetKonten().ConfigureAwait(false);
            var fst = await GetFst().ConfigureAwait(false);
            if (konten.Any()) return Result.Fail("Sie können die Kontenstellenanzahl nur dann ändern, " +
                                                 "wenn Sie noch keine Konten angelegt haben.");

            // Values from 5 up to 255 are accepted. There is no upper bound other than the byte
            // type.
            if (stellen < 5) return Result.Fail("Sie muessen entweder fuenf- oder höherstellige Kontenstellenanzahl benutzen.");
            // The account store is cleared before the new digit count is written.
            await _db.ClearKonten().ConfigureAwait(false);
            await UpdateFst(fst with
                            {
                                Stellen = stellen
                            })
                .ConfigureAwait(false);

            return Result.Ok();
        }

        /// <summary>
        ///     Setzt den Kontenrahmen auf des aktuell verwendete.
        /// </summary>
        /// <param name="ktr">3 für SKR03, 4 für SKR04.</param>
        public async Task<Result> SetKtr(int ktr)
        {
            var fst = await GetFst().ConfigureAwait(false);
            var konten = await _db.GetKonten().ConfigureAwait(false);
            // Only general ledger accounts block the change. Accounts that Ktr.IsPers classifies
            // as personal under the current Stellen are allowed to exist.
            if (konten.Any(x => !Ktr.IsPers(x.Nummer, fst.Stellen)))
                return Result.Fail("Sie können den Kontenrahmen nur dann ändern, wenn noch keine " +
                                   "Sachkonten angelegt sind. Abhilfe: Unter <Mandant> <Kontenplan> " +
                                   "<Einrichten> alle Sachkonten löschen.");
            // Accepts only 3 or 4. When general ledger accounts exist, an invalid ktr still gets
            // the account message, because that check runs first.
            if (ktr is 3 or 4)
                await UpdateFst(fst with
                                {
                                    Ktr = ktr
                                })
                    .ConfigureAwait(false);
            else return Result.Fail("Sie muessen entweder SKR03 oder SKR04 benutzen.");
            return Result.Ok();
        }

        /// <summary>
        /// Gibt das Wirtschafsjahr der letzten Abrechnung der Mandanten aus der Mandantenliste zurück. <br />
        /// Taucht der Mandant nicht in der Mandantenliste auf, gibt er <see cref="Fst.Wj"/> zurück.
        /// </summary>
        public async Task<int> GetLastWj()
        {
            // The client entry is matched by fst.SelectedNr. The result is the highest year in its
            // WjListe, for example 2024 for [2022, 2023, 2024]. An entry with an empty WjListe
            // makes Max throw InvalidOperationException.
            var fst = await GetFst().ConfigureAwait(false);
            var itm = (await _mandantenListeService.GetListe(false).ConfigureAwait(false))
                                .FirstOrDefault(x => x.Nr == fst.SelectedNr);
            return itm is null ? fst.Wj
                       : itm.WjListe.Max();
        }

        /// <summary>
        /// Gibt die Anzahl noch nicht abgeschlossener Wirtschaftsjahre des aktuellen Mandanten der geöffneten Akte zurück.
        /// Ist der Mandant nicht in der Mandantenliste enthalten, gibt er immer 1 zurück.
        /// </summary>
        public async Task<int> GetNWj()
        {
            var fst = await GetFst().ConfigureAwait(false);
            // Returns the number of years in the matching entry's WjListe, for example 2 for
            // [2022, 2023]. It returns 1 when no entry matches.
            return (await _mandantenListeService.GetListe(false).ConfigureAwait(false))
                   .FirstOrDefault(x => x.Nr == fst.SelectedNr)?.WjListe.Count ?? 1;
        }

        /// <summary>
        ///     Gibt die Anzahl an älteren Abrechnungen zurück, die noch nicht abgeschlossen sind. <br />
        ///     Standardmäßig 0.
        /// </summary>
        public async Task<Result<int>> GetNVorjahre()
        {
            // Counts only the years strictly before fst.Wj. Example: Wj 2023 with list [2021,
            // 2022, 2023] gives 2, and no matching entry gives 0. The result is always Ok.
            var fst = await GetFst().ConfigureAwait(false);
            var liste = await _mandantenListeService.GetListe(false).ConfigureAwait(false);
            var itm = liste.FirstOrDefault(x => x.Nr == fst.SelectedNr);
            var wj = fst.Wj;
            return Result.Ok(itm?.WjListe.Count(x => x < wj) ?? 0);
        }

        /// <summary>
        /// Gibt eine Liste an (evtl. noch) nicht abgeschlossenen Wirtschaftsjahren des aktuellen Mandanten
        /// der geöffneten Akte zurück und eine leere Liste, wenn der Mandant in der Mandantenliste nicht existiert.
        /// </summary>
        public async Task<List<int>> GetMandWj()
        {
            var fst = await GetFst().ConfigureAwait(false);
            // Returns the matching entry's WjListe itself, or a new empty list when no entry
            // matches.
            return (await _mandantenListeService.GetListe(false).ConfigureAwait(false))
                   .FirstOrDefault(x => x.Nr == fst.SelectedNr)?.WjListe ?? new List<int>();
        }

        /// <summary>
        /// Setzt, ob Konten gesperrt werden.
        /// </summary>
        public async Task SetKontenSperren(bool kontenSperren)
        {
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    KontenSperren = kontenSperren
                                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Setzt, ob für Buchungen nur steigende Belegnummern erlaubt sind.
        /// </summary>
        public async Task SetInkrBeleg(bool inkrBel)
        {
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    InkrBeleg = inkrBel
                                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Setzt den CapitalsMode. Erlaubt sind die Werte 0 bis 2.
        /// </summary>
        public async Task<Result> SetCapitalsMode(byte capitalsMode)
        {
            // Allowed values are 0, 1 and 2. Anything above 2 fails without reading Fst.
            if (capitalsMode > 2)
                return Result.Fail("capitalsMode>2 not allowed.");
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    CapitalsMode = capitalsMode
                                })
                .ConfigureAwait(false);
            return Result.Ok();
        }

        public async Task SaveBwa(List<BwaPosten> posten)
        {
            // A BWA entry is keyed by the current settlement number, its start and end dates, and
            // Wj. The saved data belongs to whichever settlement is current at the time of the
            // call.
            var fst = await GetFst().ConfigureAwait(false);
            var abr = fst.AktAbrNr;
            var abrAn = fst.GetAktAbrVon();
            var abrEnde = fst.GetAktAbrBis();
            var tempWj = fst.Wj;
            var item = fst.BwaData.FirstOrDefault(x => x.AbrAn == abrAn && x.AbrNr == abr && x.AbrEnde == abrEnde
                                                       && x.Wj == tempWj);
            // An existing entry with the same key is removed, by Equals, and the new one is
            // appended. The replaced entry therefore moves to the end of BwaData.
            if (item is not null)
                await UpdateFst(fst with
                                {
                                    BwaData = fst.BwaData.Where(x => !Equals(x, item))
                                                 .Append(new BwaData(posten, abr, tempWj, abrAn, abrEnde))
                                                 .ToValueList()
                                })
                    .ConfigureAwait(false);
            else await UpdateFst(fst with
                                 {
                                     BwaData = fst.BwaData.Append(new BwaData(posten, abr, tempWj, abrAn, abrEnde)).ToValueList()
                                 })
                         .ConfigureAwait(false);
        }

        /// <summary>
        /// Setzt das Estg43-Kennzeichen in den Finanzstammdaten.
        /// </summary>
        public async Task SetEstg43(bool estg43)
        {
            // Same write as SetFstFlag with Estg43, but without a Result.
            await _db.UpdateFst((await GetFst().ConfigureAwait(false)) with
                                {
                                    Estg43 = estg43
                                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gibt, falls ShowAll nicht gesetzt ist, die aktuelle Abrechung zurück, ansonsten null.
        /// </summary>
        /// <returns>
        /// <see cref="int"/> oder null
        /// </returns>
        public async Task<int?> GetShowAbr()
        {
            // A null result means every settlement is shown. Otherwise the current settlement
            // number is returned, for example 3 while ShowAllAbr is false.
            var fst = await GetFst().ConfigureAwait(false);
            return fst.ShowAllAbr ? null : fst.AktAbrNr;
        }

        /// <summary>
        /// A posting counts as opening balance when its account or its counter-account has the EB
        /// flag. The counter-account is looked up only when the account is not EB, using its
        /// WithoutExplicitStk value.
        /// </summary>
        private async Task<bool> IsEb(Bu bu, IReadOnlyList<Kto> konten)
        {
            var isEb = await IsEb(bu.Konto, konten).ConfigureAwait(false);
            if (!isEb) isEb = await IsEb(bu.GgKonto.WithoutExplicitStk, konten).ConfigureAwait(false);
            return isEb;
        }
        /// <summary>
        /// Looks the number up in the given accounts and uses the found account's EB flag. An
        /// unknown number is resolved through Ktr.GetNew with the chart, digit count and fiscal
        /// year start from Fst, and Match falls back to false. Fst is read on every call, including
        /// when the account is found.
        /// </summary>
        private async Task<bool> IsEb(long ktoNr, IEnumerable<Kto> konten)
        {
            var tempKto = konten.FirstOrDefault(x => x.Nummer == ktoNr);
            var fst = await GetFst().ConfigureAwait(false);
            return tempKto == null
                       ? Ktr.GetNew(fst.Ktr, fst.Stellen, fst.WjAnfang, ktoNr).Match(x => x.Types.HasFlag(KtoType.EB), false)
                       : tempKto.HasFlag(KtoType.EB);
        }
    }
}
