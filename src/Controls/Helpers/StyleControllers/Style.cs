namespace Garvanex.Controls.Helpers.StyleControllers
{
    /// <summary>What a control shows, which sets its font and colour.</summary>
    public enum Style
    {
        SimpleButton,
        LabelControl,
        HelpText,
        HelpList,
        HelpFilledText
    }
}
