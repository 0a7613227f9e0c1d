/*
 * Stand-in for the Windows API functions the program calls through DllImport, for Mono on Linux:
 * kernel32.dll AttachConsole, Shcore.dll SetProcessDpiAwareness (CalriRo/src/Program.cs) and
 * User32.dll GetDC (CalriRo/src/Main/MainView.cs, used in ViewResized).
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

/* libgdiplus (Mono's System.Drawing) */
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipGetImageGraphicsContext(void *image, void **graphics);

/*
 * GetDC(NULL) is the screen's device context, which the caller hands to Graphics.FromHdc for the
 * screen's DpiX. Mono's Graphics.FromHdc takes a libgdiplus graphics as its "HDC": the graphics of
 * a 1x1 bitmap, made once, which gives the display resolution.
 */
void *GetDC(void *hwnd)
{
    static void *graphics;
    if (!graphics)
    {
        void *bitmap = 0;
        GdipCreateBitmapFromScan0(1, 1, 0, 0x26200A /* PixelFormat32bppARGB */, 0, &bitmap);
        GdipGetImageGraphicsContext(bitmap, &graphics);
    }

    return graphics;
}
