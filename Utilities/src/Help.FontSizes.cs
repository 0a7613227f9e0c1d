namespace Utilities;

public static partial class Help
{
    // Sizes that go with the grid font size (Ansicht > Schriftgröße); at the default 9.75 they give
    // the forms' designer sizes: headers 11.25, labels and entry boxes 12, buttons 8.25.

    public static float GetHeaderSize(float gridFontSize) => gridFontSize + 1.5f;

    public static float GetLabelFontSize(float gridFontSize) => gridFontSize + 2.25f;

    public static float GetButtonFontSize(float gridFontSize) => gridFontSize - 1.5f;
}
