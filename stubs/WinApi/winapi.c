/*
 * Stand-in for the Windows API functions the program calls through DllImport, for Mono on Linux:
 * kernel32.dll AttachConsole and Shcore.dll SetProcessDpiAwareness (CalriRo/src/Program.cs).
 * The dllmaps in CalriRo/App.config (copied to CalriRo.exe.config) send these calls to
 * libwinapi.so, which CalriRo/CalriRo.csproj builds from this file with gcc and puts beside
 * CalriRo.exe.
 */

/* Nothing to attach to: FALSE, Windows' answer when the parent has no console. */
int AttachConsole(int processId)
{
    return 0;
}

/* Mono's Windows Forms take the scale from X11: S_OK, nothing to do. */
int SetProcessDpiAwareness(int value)
{
    return 0;
}
