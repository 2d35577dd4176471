namespace Garvanex.Controls.Helpers.StyleControllers
{
    /// <summary>Where a control sits, which sets its background.</summary>
    public enum ControlStyleKind
    {
        HeaderTransparent,
        FooterButton,
        PanelContent,
        ControlHeader
    }
}
