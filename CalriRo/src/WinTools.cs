using System.Globalization;
using Microsoft.Win32;

namespace CalriRo;

/// <summary>
/// The parts of the program the main loop in Program opens: 0 bookkeeping, 1 address book, 2 order
/// entry.
/// </summary>
public enum Prog
{
    Fi = 0,
    Adr = 1,
    Re = 2
}

/// <summary>
/// Program switch and the settings kept in the registry (HKCU\Software\CalriRo; Mono keeps it in a
/// file of its own).
/// </summary>
public static class WinTools
{
    private const string RegistryKey = @"Software\CalriRo";

    /// <summary>
    /// Set again by a view that wants the main loop to open the part stored in "programm".
    /// </summary>
    public static bool KeepRunning { get; set; }

    public static float GridViewFontSize
    {
        get => float.TryParse(GetMbRegistryString("gridfontsize"), NumberStyles.Float, CultureInfo.InvariantCulture, out var size) ? size : 9.75f;
        set => SetRegistryObject("gridfontsize", value.ToString(CultureInfo.InvariantCulture));
    }

    public static string GetMbRegistryString(string name)
    {
        using var key = Registry.CurrentUser.OpenSubKey(RegistryKey);
        return key?.GetValue(name)?.ToString() ?? "";
    }

    public static void SetRegistryString(string name, int value) => SetRegistryObject(name, value.ToString());

    public static void SetRegistryObject(string name, object value)
    {
        using var key = Registry.CurrentUser.CreateSubKey(RegistryKey);
        key.SetValue(name, value);
    }

    /// <summary>
    /// Stores the part to open next and keeps the main loop running.
    /// </summary>
    public static void SwitchToProg(int prog)
    {
        SetRegistryString("programm", prog);
        KeepRunning = true;
    }

    public static void SwitchToProg(Prog prog) => SwitchToProg((int)prog);
}
