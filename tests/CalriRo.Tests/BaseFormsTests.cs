/*
 * Tests for the BaseForms helpers: a dialog opened through the container's FormOpener, the German
 * date and money text boxes, and word search over a row's cells. Each test builds its objects
 * directly. The dialog test answers the form from its Shown handler, so no user input is needed.
 */
using BaseForms;
using BaseForms.Services;
using NodaTime;
using SimpleInjector;
using Utilities.Results;

namespace CalriRo.Tests;

public class BaseFormsTests
{
    /// <summary>
    /// The booking's "create account?" question (AddKtoFunc) goes through FormOpener: the dialog
    /// comes from the container, gets the init data, hands back the entered name and is disposed.
    /// </summary>
    [Fact]
    public async Task FormOpener_OpensDialogWithInitData_AndHandsBackItsValue()
    {
        var container = new Container();
        container.RegisterSingleton<IFormOpener, FormOpener>();
        // The dialog is transient and disposable. The warning is suppressed because FormOpener
        // disposes the form, so the container's diagnostics have no cause to report it.
        var reg = Lifestyle.Transient.CreateRegistration(typeof(SetKtoTextDlg), container);
        reg.SuppressDiagnosticWarning(SimpleInjector.Diagnostics.DiagnosticType.DisposableTransientComponent, "FormOpener disposes");
        container.AddRegistration(typeof(SetKtoTextDlg), reg);
        var vorschlag = "";
        var antwort = DialogResult.OK;
        SetKtoTextDlg? dlg = null;
        // The initializer runs for each resolved dialog. It keeps the instance in dlg for the
        // disposal check and hooks Shown, so the field is read and replaced only once the form is
        // on screen.
        container.RegisterInitializer<SetKtoTextDlg>(form =>
        {
            dlg = form;
            form.Shown += (_, _) =>
            {
                var text = (TextBox)form.Controls.Find("ktoText", true)[0];
                vorschlag = text.Text;
                text.Text = "Bank Sparkasse";
                ((Button)form.Controls.Find(antwort == DialogResult.OK ? "okButton" : "cancelButton", true)[0]).PerformClick();
            };
        });
        var addKto = SetKtoTextDlg.AddKtoFunc(container.GetInstance<IFormOpener>());

        Result<string> res = await addKto("SPARKASSE", 1, 1810);
        Assert.True(res.Success);
        Assert.Equal("SPARKASSE", vorschlag);
        Assert.Equal("BANK SPARKASSE", res.Value); // capitals mode 1: names in capitals
        Assert.True(dlg!.IsDisposed);

        antwort = DialogResult.Cancel;
        res = await addKto("Kasse", 0, 1000);
        Assert.False(res.Success);
        Assert.Equal("Kasse", vorschlag);
    }

    [Fact]
    public void DatumUndGeldTextBox_ReadGermanInput_AndRejectOthers()
    {
        // Inputs without a year take the current year, so their expected dates are computed at run
        // time.
        var jahr = DateTime.Now.Year;
        var datum = new DatumTextBox();
        foreach (var (text, erwartet) in new (string, LocalDate?)[]
                 {
                     ("15.03.2024", new LocalDate(2024, 3, 15)), ("1.3.24", new LocalDate(2024, 3, 1)),
                     ("15032024", new LocalDate(2024, 3, 15)), ("150324", new LocalDate(2024, 3, 15)),
                     ("1503", new LocalDate(jahr, 3, 15)), ("15.03.", new LocalDate(jahr, 3, 15)), (" 15.03 ", new LocalDate(jahr, 3, 15)),
                     ("", null), ("31.02.2024", null), ("32.01", null), ("15.13.2024", null), ("123", null), ("15.03.202", null),
                     ("1.2.3.4", null), ("ab.cd", null), ("15.03.2024x", null),
                 })
        {
            datum.Text = text;
            // The nullable comparison also covers the rejected inputs, which must leave Date null
            // rather than keep the previous value.
            Assert.True(erwartet == datum.Date, $"'{text}' gave {datum.Date}");
        }

        // DateStyle decides how a set Date is written back: Kurz drops the year, Datum keeps it.
        // Setting null empties the text.
        datum.DateStyle = DatumTextBox.DateType.Kurz;
        datum.Date = new LocalDate(2024, 1, 5);
        Assert.Equal("05.01", datum.Text);
        datum.DateStyle = DatumTextBox.DateType.Datum;
        datum.Date = new LocalDate(2024, 1, 5);
        Assert.Equal("05.01.2024", datum.Text);
        datum.Date = null;
        Assert.Equal("", datum.Text);

        var geld = new GeldTextBox();
        // Empty, non-numeric or malformed text reads as 0m rather than failing. A trailing minus,
        // as in "100,00-", makes the amount negative.
        foreach (var (text, erwartet) in new[]
                 {
                     ("1.234,56", 1234.56m), ("1234,5", 1234.5m), ("-12,50", -12.5m), ("100,00-", -100m), ("7", 7m),
                     ("", 0m), ("abc", 0m), ("12a", 0m), ("1,2,3", 0m),
                 })
        {
            geld.Text = text;
            Assert.True(erwartet == geld.DecimalValue, $"'{text}' gave {geld.DecimalValue}");
        }

        geld.DecimalValue = -1234.5m;
        Assert.Equal("-1.234,50", geld.Text);
    }

    [Fact]
    public void ParsedSearchString_NeedsEveryWord_AndNoneOfTheNegated()
    {
        // Every plain word must occur in some cell, ignoring case and matching inside a cell, so
        // "1.500" finds "1.500,00". A word with a leading minus must occur in no cell.
        string[] buchung = ["Miete Büro März", "4210", "1200", "1.500,00"];
        Assert.True(new ParsedSearchString("").Matches(buchung));
        Assert.True(new ParsedSearchString("miete  4210").Matches(buchung));
        Assert.True(new ParsedSearchString("BÜRO 1.500").Matches(buchung));
        Assert.True(new ParsedSearchString("miete -lager").Matches(buchung));
        Assert.False(new ParsedSearchString("miete lager").Matches(buchung));
        Assert.False(new ParsedSearchString("miete -büro").Matches(buchung));
        Assert.False(new ParsedSearchString("-1200").Matches(buchung));
        // A lone "-" does not match, even though the empty query matches everything.
        Assert.False(new ParsedSearchString("-").Matches(buchung));
    }
}
