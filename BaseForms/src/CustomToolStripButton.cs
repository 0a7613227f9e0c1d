using System.ComponentModel;
namespace BaseForms;

/// <summary>
/// Tool strip button that shows HoverImage while the mouse is over it and OrigImage again when
/// the mouse leaves. Without a HoverImage the image is left alone.
/// </summary>
public class CustomToolStripButton : ToolStripButton
{
    public CustomToolStripButton()
    {
    }

    public CustomToolStripButton(IContainer container) : this()
    {
        container.Add(this);
    }

    [Description("Image while the mouse is over the button"), Category("Appearance")]
    public Image HoverImage { get; set; }

    [Description("Image when the mouse is not over the button"), Category("Appearance")]
    public Image OrigImage { get; set; }

    protected override void OnMouseEnter(EventArgs e)
    {
        if (HoverImage != null)
        {
            Image = HoverImage;
        }

        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        if (HoverImage != null)
        {
            Image = OrigImage;
        }

        base.OnMouseLeave(e);
    }
}
