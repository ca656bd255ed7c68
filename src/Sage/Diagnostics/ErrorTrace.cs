using System.Diagnostics;
namespace Sage.Diagnostics
{
    /// <summary>
    /// Writes error messages to the trace listeners, with the sender's type name as category.
    /// </summary>
    public static class ErrorTrace
    {
        public static void WriteLine(object sender, string message)
        {
            Trace.WriteLine(message, sender.GetType().Name);
        }
    }
}
