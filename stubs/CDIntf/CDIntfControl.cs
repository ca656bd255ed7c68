// Stand-in for CDIntf, the interop assembly of the external PDF printer driver's control, which
// can't be had here. It holds only the members that JournalService calls. The driver's licence
// activation (EnablePrinter) always refuses, so a .pdf save ends in that refusal.
using System;
namespace CDIntf
{
    public class CDIntfControl
    {
        private string _driverName = string.Empty;

        public int FileNameOptions { get; set; }

        public string DefaultFileName { get; set; }

        public void DriverInit(string driverName)
        {
            _driverName = driverName;
        }

        public void EnablePrinter(string company, string activationCode)
        {
            throw new InvalidOperationException(string.Format(
                "{0}: the activation for {1} was refused.", _driverName, company));
        }

        public void DriverEnd()
        {
        }
    }
}
