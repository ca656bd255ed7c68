/*
 * Builds a small general journal in memory and writes it out through JournalService. A header
 * line, a three-column entries section, a titled notes section and a footer are created first and
 * then attached to the service, which lays them out when saving or printing. Exit code 2 means the
 * arguments are missing, 1 means the save or print threw, and 0 means success.
 */
using System;
using System.Drawing.Printing;
using Sage.Business.CRE;

// Composes a small journal and saves it to the path given as the first argument (.txt or .pdf);
// given a second argument, also prints it to that file through the default printer.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: JournalExample.exe <journal.txt|journal.pdf> [printed.ps]");
            return 2;
        }

        SectionWithLines header = new SectionWithLines();
        header.AddLine("General Journal - Page #PageNumber#");

        SectionWithColumns entries = new SectionWithColumns();
        // Widths are percentages of the page width: at 60 characters, account gets 24 and debit
        // and credit get 18 each.
        entries.AddColumn("account", 40);
        entries.AddColumn("debit", 30);
        entries.AddColumn("credit", 30);
        entries.Columns["account"].SetHeading("Account", true);
        entries.Columns["debit"].SetHeading("Debit", true);
        entries.Columns["credit"].SetHeading("Credit", true);
        entries.Columns["account"].AddText("1060 Cash");
        entries.Columns["debit"].AddText("250.00");
        entries.Columns["credit"].AddText("");
        entries.Columns["account"].AddText("4020 Sales");
        entries.Columns["debit"].AddText(" ");
        entries.Columns["credit"].AddText("250.00");

        SectionWithLines notes = new SectionWithLines();
        notes.SetTitle("Notes", true);
        notes.AddLine("Cash sale of the day.");

        SectionWithLines footer = new SectionWithLines();
        footer.AddLine("End of journal");

        JournalService journal = new JournalService();
        journal.PageWidthInCharacters = 60;
        journal.AddHeader(header);
        journal.AddSection(entries);
        journal.AddSection(notes);
        journal.AddFooter(footer);

        try
        {
            // With true, a target that is open elsewhere is saved under a numbered name, so the
            // returned path is shown rather than args[0]. A .pdf target reaches the PDF driver's
            // activation, which throws, and the catch below reports it.
            Console.WriteLine("Saved: " + journal.SaveToFile(args[0], true));
            if (args.Length > 1)
            {
                PrinterSettings settings = new PrinterSettings();
                // Print to file sends the printer's output to args[1] instead of to paper.
                settings.PrintToFile = true;
                settings.PrintFileName = args[1];
                journal.Print(settings);
                Console.WriteLine("Printed: " + args[1]);
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Failed: " + ex.Message);
            return 1;
        }
        return 0;
    }
}
