/*
 * Settings shared with the PDF print driver: the printer name and the values passed to
 * EnablePrinter, plus bit flags for FileNameOptions that GeneratePDFFile combines with a bitwise
 * OR.
 */
namespace Sage.LinkedSourceCodeFiles
{
    public static class SagePdf
    {
        public static string PdfPrintDriverName = "TS PDF Generator";
        public static string PdfCompanyName = "Sage Software";
        public static string PdfActivationCode = "YOUR_PDF_ACTIVATION_CODE";
        // From cdintf.h: XPF_FILE_NAME_OPTIONS
        public static int NoPrompt = 0x0001; 
        public static int UseFileName = 0x0002;
        public static int Concatenate = 0x0004;
        public static int DisableCompression = 0x0008;
        public static int EmbedFonts = 0x0010;
        public static int ConvertHyperlinks = 0x00100000;
    }
}
