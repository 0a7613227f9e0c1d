using System.Reflection;
using BaseForms.Services;
using CalriRo.Main;
using NodaTime;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Utilities.Interfaces;
using Utilities.Results;
using ZalnoMex;
using ZalnoMex.Auswertung;
using ZalnoMex.Auswertung.Print;
using ZalnoMex.BaseObjects.Dtos;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Services;

namespace CalriRo.Tests;

/// <summary>
/// The imports and exports of the menu "Mandant", the client file, the new fiscal year and the
/// backup, through the services as MainView calls them.
/// </summary>
public class ImportExportJobsTests
{
    private static readonly LocalDate Jan = new(2021, 1, 5), Feb = new(2021, 2, 3);

    /// <summary>
    /// A client with bookings on the bank, revenue and rent accounts in two periods (January,
    /// February).
    /// </summary>
    private static async Task<TestClient> NewClient(string nr, Action<Container>? register = null)
    {
        var client = await TestClient.CreateAsync(nr, 2021, register, (1200, 8400, 1190m, Jan, "Erlöse Januar"), (1200, 4210, -800m, Jan, "Miete Januar"));
        Assert.True((await client.Get<IAbrechnungsService>().NewAbr(false, client.Get<IBuchungenImportService>().AddBuchArray)).Success);
        Assert.True((await client.BookAsync(1200, 8400, 2380m, Feb, "Erlöse Februar", "5")).Success);
        return client;
    }

    [Fact]
    public async Task CsvExport_WritesTheBookingsAndTheAccounts()
    {
        var client = await NewClient("ie1", c => c.Register<ExportRenvatecService>());
        var res = await client.Get<ExportRenvatecService>().ExportCsv();
        Assert.True(res.Success, res.Error);
        var text = string.Join("\n", res.Value);
        Assert.Contains(":: Anzahl Buchungen: 3", text);
        Assert.Contains("Erlöse Februar", text);
    }

    /// <summary>
    /// "Bankbelege (MT940) einlesen" books the statement on the bank account (a date past the
    /// current period refuses the whole file), and "Bankbelege bearbeiten" changes a contra account.
    /// </summary>
    [Fact]
    public async Task Mt940Import_BooksTheStatement_AndTheEditDialogChangesAContraAccount()
    {
        var client = await NewClient("ie2", c =>
        {
            c.Register<IImportMt940Service, ImportMt940Service>();
            var reg = Lifestyle.Transient.CreateRegistration(typeof(Mt940BearbeitenDlg), c);
            reg.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
            c.AddRegistration(typeof(Mt940BearbeitenDlg), reg);
            c.RegisterInitializer<Mt940BearbeitenDlg>(form => form.Shown += (_, _) =>
            {
                // the debit's contra account, then its receipt, are typed over in the grid
                var grid = (DataGridView)form.Controls.Find("bankGridView", true)[0];
                var zeile = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == "250,00 H").Index;
                foreach (var (spalte, text) in new[] { (1, "4210"), (2, "L-2") })
                {
                    var id = grid[8, zeile].Value;
                    grid.CurrentCell = grid[spalte, zeile];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = text;
                    grid.EndEdit();
                    // the edit replaces the booking; the row takes the new one's Id, then the
                    // handler puts the cell back
                    for (int i = 0, danach = 0; i < 300 && danach < 20; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                        danach += Equals(grid[8, zeile].Value, id) ? 0 : 1;
                    }
                }

                form.Close();
            });
        });
        string[] auszug =
        [
            ":20:STARTUMSE", ":25:37040044/0532013000", ":28C:00012/001", ":60F:C210218EUR1850,60",
            ":61:2102190219C1190,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20RE 1022 Kunde Becker?21Lieferung Januar?31DE89370400440532013000?32Becker Handel GmbH",
            ":61:2102230223D250,00NDDTNONREF", ":86:105?00LASTSCHRIFT?20Miete Lager Februar?31DE12500105170648489890?32Immobilien Koch",
            ":62F:C210226EUR2790,60", "-"
        ];
        var import = client.Get<IImportMt940Service>();
        var maerz = await import.Import([.. auszug.Select(x => x.Replace("2102230223D", "2103050305D"))], [], false);
        Assert.Equal("Datum 05.03.2021 nicht im Abrechnungszeitraum. Datum geändert.", maerz.Error);
        Assert.Equal(3, (await client.Get<IBuchungService>().GetBuchungen()).Count);

        // the account field may carry the currency after the number; a ten-digit account number
        // is kept whole on each booking
        var res = await import.Import([.. auszug.Select(x => x.Replace(":25:37040044/0532013000", ":25:37040044/5320130000EUR"))], [], false);
        Assert.True(res.Success, res.Error);
        var bu = await client.Get<IBuchungService>().GetBuchungen();
        Assert.All(bu.Skip(3), x => Assert.Equal(5320130000L, x.DtaKto));
        // the receipt comes from "RE 1022" in the purpose, else from the statement number
        Assert.Equal(new[] { (1200L, 1595L, 1190m, new LocalDate(2021, 2, 19), "1022"), (1200L, 1595L, -250m, new LocalDate(2021, 2, 23), "00012") },
            bu.Skip(3).Select(x => (x.Konto, x.GgKonto.WithoutExplicitStk, x.Betrag.InEur, x.Date, x.Beleg)));

        client.Get<IFormOpener>().ShowModalFormWithReturnValue<Mt940BearbeitenDlg, Guid>();
        var miete = Assert.Single(await client.Get<IBuchungService>().GetBuchungen(), x => x.Betrag.InEur == -250m);
        Assert.Equal((4210L, "Miete Lager Februar", "L-2"), (miete.GgKonto.WithoutExplicitStk, miete.DtaTxt, miete.Beleg));
    }

    /// <summary>
    /// "Mandant sichern" writes the client's data to a file; "Buchungen aus Mandantendatei" books
    /// that file's bookings into another client's year, with the periods they need.
    /// </summary>
    [Fact]
    public async Task ClientFile_IsSaved_AndItsBookingsAreTakenIntoAnotherYear()
    {
        var quelle = await NewClient("ie3");
        var datei = quelle.Get<IPathService>().BasePfad.Append("sicherung", "ie32021.dat");
        Assert.True((await datei.ProtoSaveAsync(await quelle.Get<IDataAccessProvider>().GetSavedata())).Success);

        var ziel = await TestClient.CreateAsync("ie4", 2022);
        var daten = await ziel.Get<IPathService>().Create(datei.Path).ProtoLoadAsync<SavedataDto>();
        Assert.Equal(("ie3", 2021, 3), (daten.Fst.SelectedNr, daten.Fst.Wj, daten.Buchungen.Count));
        Assert.True((await ziel.Get<IBuchungenImportService>().AddBuchArray(daten.Buchungen.Select(x => x.ToArgs()).ToList())).Success);
        var bu = await ziel.Get<IBuchungService>().GetBuchungen();
        Assert.Equal(new[] { (1, new LocalDate(2022, 1, 5), 4210L, -800m), (1, new LocalDate(2022, 1, 5), 8400L, 1190m), (2, new LocalDate(2022, 2, 3), 8400L, 2380m) },
            bu.Select(x => ((int)x.Abr, x.Date, x.GgKonto.WithoutExplicitStk, x.Betrag.InEur)).OrderBy(x => x.Item1).ThenBy(x => x.Item3));
        Assert.Equal(2, (await ziel.Get<IStammdatenService>().GetFst()).GetLastAbrNr());

        // J05 "Datei übernehmen...": the file becomes a client of its own and is selected
        Assert.True((await ziel.Get<IMandantService>().ImportAndSelectMandant(daten)).Success);
        Assert.Equal(("ie3", 2021), ((await ziel.Get<IStammdatenService>().GetFst()).SelectedNr, (await ziel.Get<IStammdatenService>().GetFst()).Wj));
        Assert.Equal(3, (await ziel.Get<IBuchungService>().GetBuchungen()).Count());
    }

    /// <summary>
    /// "Neues WJ..." opens the next year with the accounts and the opening balances of the old
    /// one; the year after the licence's last year is refused.
    /// </summary>
    [Fact]
    public async Task NewFiscalYear_TakesTheAccountsAndOpeningBalances_UpToTheLicencesLastYear()
    {
        var client = await NewClient("ie5", c => c.Register<INewWjService, NewWjService>());
        var konten = client.Get<IKontenService>();
        var miete = (await konten.GetKto(4210))!;
        // the rent taken out of the BWA cannot be carried over: the year is refused and undone
        // (the menu saves the year first)
        await konten.UpdateKonto(miete.Id, miete.SetKontoBwa(0).Value);
        await client.Get<IFibuDataService>().Save();
        Assert.Equal("GuV-Konto muss auch BWA-Konto sein.", (await client.Get<INewWjService>().NewWj()).Error);
        Assert.Equal(2021, (await client.Get<IStammdatenService>().GetFst()).Wj);
        Assert.False(client.Get<IMandantPathService>().GetManFilePath("ie5", 2022).FileExists());
        miete = (await konten.GetKto(4210))!;
        await konten.UpdateKonto(miete.Id, miete.SetKontoBwa(12).Value.SetKontoText("Miete Lager").Value);

        Assert.True((await client.Get<INewWjService>().NewWj()).Success);
        var fst = await client.Get<IStammdatenService>().GetFst();
        Assert.Equal((2022, new LocalDate(2022, 1, 1), new LocalDate(2022, 12, 31), 1, new LocalDate(2022, 1, 31)),
            (fst.Wj, fst.WjAnfang, fst.WjEnde, (int)fst.AktAbrNr, Assert.Single(fst.AbrAr).Bis));
        Assert.Equal("Miete Lager", (await konten.GetKto(4210))!.Text);
        // the bank's balance 1.190 - 800 + 2.380 opens the year against 9000
        var eb = Assert.Single(await client.Get<IBuchungService>().GetBuchungen());
        Assert.Equal((9000L, 1200L, -2770m, new LocalDate(2022, 1, 1)), (eb.Konto, eb.GgKonto.WithoutExplicitStk, eb.Betrag.InEur, eb.Date));
        Assert.True(client.Get<IMandantPathService>().GetManFilePath("ie5", 2022).FileExists());

        var res = await client.Get<INewWjService>().NewWj();
        Assert.StartsWith("WJ 2023 mit dieser Programmversion noch nicht anlegbar", res.Error);
        Assert.Equal(2022, (await client.Get<IStammdatenService>().GetFst()).Wj);
    }

    /// <summary>
    /// The GDPdU data set is refused in the demo version (DruckDlgTests); its work behind that
    /// check, tried from behind it: the year's journal and trial balance.
    /// </summary>
    [Fact]
    public async Task AuditData_BehindTheDemoCheck_HoldsTheYearsJournal()
    {
        var client = await NewClient("ie6");
        var fst = await client.Get<IStammdatenService>().GetFst();
        var buchungen = await client.Get<IBuchungService>().GetBuchungen();
        var journal = Backup.BackupJournal(fst, buchungen);
        Assert.True(journal.Success, journal.Error);
        Assert.Contains(journal.Value, x => x.Contains("Erlöse Februar"));
        Assert.True(Backup.BackupSusa(await client.Get<IKontenService>().GetKonten(), buchungen).Success);
    }

    /// <summary>
    /// The backup MainView makes when it closes (MainView_FormClosing): the data file and the CSV
    /// export into the backup folder, of each the five newest kept; CSV files beside the client's
    /// data (a DATEV export) stay.
    /// </summary>
    [Fact]
    public async Task BackupOnClosing_KeepsTheFiveNewestCsvAndDataFiles_AndLeavesOtherCsvFiles()
    {
        var client = await NewClient("ie7", c => MainViewTests.RegisterMainView(c));
        var pfad = client.Get<IMandantPathService>();
        var mandPfad = await pfad.GetMandPfad();
        for (var tag = 1; tag <= 6; tag++)
        {
            await pfad.GetBackupFile("ie7", 2021, "csv", new DateTime(2021, 3, tag)).WriteAllTextAsync("");
            await mandPfad.Append($"DTVF_Buchungsstapel_2021030{tag}.csv").WriteAllTextAsync("");
        }

        using var view = client.Get<MainView>();
        await (Task)typeof(MainView).GetMethod("Backup", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(view, []);
        var backups = pfad.GetBackupPfad("ie7").GetFiles().Select(x => x.Filename).OrderBy(x => x).ToList();
        var heute = $"upie721-{DateTime.Now:yyMMdd}";
        Assert.Equal(["upie721-210303.csv", "upie721-210304.csv", "upie721-210305.csv", "upie721-210306.csv", heute + ".csv", heute + ".dat"], backups);
        Assert.Contains(":: Anzahl Buchungen: 3", await pfad.GetBackupPfad("ie7").Append(heute + ".csv").ReadAllTextAsync());
        Assert.Equal(6, mandPfad.GetFiles("*.csv").Count());
    }
}
