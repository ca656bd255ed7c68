namespace Sage.Formatting
{
    /// <summary>
    /// Replaces the format tags embedded in report text.
    /// </summary>
    public interface IFormattingService
    {
        /// <summary>
        /// Replace each embedded tag that has a custom description with that description.
        /// </summary>
        /// <param name="text">Text that may include embedded format tags.</param>
        /// <returns>The text with the described tags replaced.</returns>
        string ReplaceDescriptions(string text);
    }
}
