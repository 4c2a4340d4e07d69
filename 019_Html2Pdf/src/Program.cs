/*
 * Converts one HTML file to a PDF file from the command line: Main passes its two arguments to
 * ConvertHtml2Pdf and turns the boolean result into the exit code, 1 when the PDF was written and
 * 0 otherwise.
 */
using System;
using Winnovative.WnvHtmlConvert;


namespace Html2Pdf
{
    class Program
    {
        static void Main(string[] args)
        {
            // Any other argument count, including none, prints usage and exits with code 0, the
            // same code a failed conversion gives.
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: Html2Todf.exe HtmlFullFileName PdfFullFileName");
                Environment.ExitCode = 0;
                return;
            }
            
            bool ret = ConvertHtml2Pdf(args[0], args[1]);
            if(ret) { Environment.ExitCode = 1; } 
            else
            Environment.ExitCode = 0;
        }

        /// <summary>
        /// Returns true only if the save call returns without throwing; any exception is caught,
        /// reported and turned into false.
        /// </summary>
        private static bool ConvertHtml2Pdf(string sHtmlFullFuleName, string sPdfFullFileName)
        {            
            PdfConverter pdfConverter = new PdfConverter();

            // set the license key
            pdfConverter.LicenseKey = "YOUR_LICENSE_KEY";
            
            // disable Pdf HTML embedded links
            pdfConverter.PdfDocumentOptions.LiveUrlsEnabled = false;

            //Set margin
            pdfConverter.PdfDocumentOptions.TopMargin = 20;
            // Only the top and bottom margins are set, so left and right keep the converter's
            // defaults.
            pdfConverter.PdfDocumentOptions.BottomMargin = 20;

            //disable fonts embedding
            pdfConverter.PdfDocumentOptions.EmbedFonts = false;

            // set  footer
            pdfConverter.PdfDocumentOptions.ShowFooter = false;

            // set  header
            pdfConverter.PdfDocumentOptions.ShowHeader = false;

            // make document text selectable
            pdfConverter.PdfDocumentOptions.GenerateSelectablePdf = true;

            // convert the file
            try
            {
                pdfConverter.SavePdfFromHtmlFileToFile(sHtmlFullFuleName, sPdfFullFileName);
            }
            catch (Exception ex)
            { 
                // Only the message reaches the console, so the exception type and stack trace are
                // not shown.
                Console.WriteLine(ex.Message);
                return false;
            }

            return true;
        }


    }
}
