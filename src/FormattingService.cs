using System.Configuration;
using System.Text.RegularExpressions;
using Sage.Formatting;
namespace Sage.Business.CRE
{
    /// <summary>
    /// Replaces each embedded tag "#Name#" with the custom description that the calling program's
    /// appSettings hold under the key "Name"; other tags, such as "#PageNumber#", stay as they are.
    /// </summary>
    public class FormattingService : IFormattingService
    {
        public string ReplaceDescriptions(string text)
        {
            return Regex.Replace(text, @"#(\w+)#", delegate(Match tag)
            {
                string description = ConfigurationManager.AppSettings[tag.Groups[1].Value];
                return description == null ? tag.Value : description;
            });
        }
    }
}
