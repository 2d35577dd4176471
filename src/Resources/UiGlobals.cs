using System.Resources;
using System.Text.RegularExpressions;

namespace Garvanex.Resources
{
    /// <summary>Turns the [Key] placeholders of a text into the UI strings of UiGlobals.resx.</summary>
    public static class UiGlobals
    {
        private static readonly ResourceManager Strings = new ResourceManager(typeof(UiGlobals));

        public static string ToUi(string text) =>
            Regex.Replace(text, @"\[(\w+)\]", match => Strings.GetString(match.Groups[1].Value) ?? match.Value);
    }
}
