using GaldeDex.Properties;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Text shown to the user in the interface language.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// The interface text stored under this text as key, or the text itself when there is none.
        /// </summary>
        internal static string ToStringT(this string text)
        {
            return (text == null ? null : UITexts.ResourceManager.GetString(text)) ?? text;
        }
    }
}
