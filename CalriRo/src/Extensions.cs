using Utilities.Extension;

namespace CalriRo;

/// <summary>
/// Visible is assigned only when the item is hidden; visible ones stay untouched.
/// </summary>
public static class Extensions {
    public static void MakeVis(this Control c) {
        if (!c.Visible) {
            c.Visible = true;
        }
    }
    public static void MakeVis(this ToolStripButton c) {
        if (!c.Visible) {
            c.Visible = true;
        }
    }
    public static void MakeVis(this ToolStripItem c) {
        if (!c.Visible) {
            c.Visible = true;
        }
    }

    /// <summary>
    /// The number typed into an entry field; 0 when it holds none.
    /// </summary>
    public static long Number(this TextBox t) => t.Text.ToInt64();

    /// <summary>
    /// The text without any of the given characters.
    /// </summary>
    public static string DeleteString(this string s, string zeichen) => new(s.Where(c => zeichen.IndexOf(c) < 0).ToArray());
}
