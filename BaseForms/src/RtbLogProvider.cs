using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;
namespace BaseForms;

/// <summary>
/// Log console ("Sonstiges > Konsole..."): Sink keeps the last log lines of the program's logger
/// (add it with .WriteTo.Sink(RtbLogProvider.Sink)); ShowKonsole shows them in a window that
/// goes on showing new lines while it is open.
/// </summary>
public static class RtbLogProvider
{
    private const int MaxZeilen = 1000;
    private static readonly Queue<string> Zeilen = new();
    private static RichTextBox? _konsole;

    public static ILogEventSink Sink { get; } = new RtbSink();

    public static void ShowKonsole(IWin32Window? owner = null)
    {
        if (_konsole != null)
        {
            _konsole.FindForm()?.Activate();
            return;
        }

        var rtb = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F) };
        var form = new Form { Text = "Konsole", Size = new Size(800, 400), StartPosition = FormStartPosition.CenterParent };
        form.Controls.Add(rtb);
        lock (Zeilen)
        {
            rtb.Text = string.Concat(Zeilen);
            _konsole = rtb;
        }

        form.FormClosed += (_, _) =>
        {
            lock (Zeilen)
            {
                _konsole = null;
            }
        };
        form.Show(owner);
    }

    private sealed class RtbSink : ILogEventSink
    {
        private readonly MessageTemplateTextFormatter _formatter = new("[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}");

        public void Emit(LogEvent logEvent)
        {
            var writer = new StringWriter();
            _formatter.Format(logEvent, writer);
            var zeile = writer.ToString();
            lock (Zeilen)
            {
                Zeilen.Enqueue(zeile);
                if (Zeilen.Count > MaxZeilen)
                {
                    Zeilen.Dequeue();
                }

                // Log events come from any thread; the text box is written on its own thread.
                if (_konsole is { IsHandleCreated: true } rtb)
                {
                    rtb.BeginInvoke(new Action(() => rtb.AppendText(zeile)));
                }
            }
        }
    }
}
