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
}
