// Stand-in for the Winnovative HTML-to-PDF converter (outside library, not served): only the
// members that 001_SCAPReport and 019_Html2Pdf call. HTML is rendered by Debian's wkhtmltopdf
// (one HTML file to one PDF), whose pages PDFsharp places into the document, which also draws the
// footer. LicenseKey is a plain property: no key is made or checked and it unlocks nothing.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using PdfSharp.Fonts;
using Winnovative.WnvHtmlConvert.PdfDocument;

namespace Winnovative.WnvHtmlConvert
{
	public enum PdfFontType
	{
		Verdana
	}

	/// <summary>Page layout of the converted documents; lengths are in points.</summary>
	public class PdfDocumentOptions
	{
		public bool ShowFooter;
		public bool ShowHeader;
		public bool LiveUrlsEnabled = true;
		public bool EmbedFonts;
		public bool GenerateSelectablePdf = true;
		public float TopMargin;
		public float BottomMargin;
	}

	/// <summary>The footer drawn at the bottom of every page when ShowFooter is set; lengths are in points.</summary>
	public class PdfFooterOptions
	{
		public string FooterText = "";
		public float FooterHeight = 40;
		public PdfFontType FooterTextFontType;
		public bool DrawFooterLine;
		public Color PageNumberTextColor = Color.Black;
		public float PageNumberTextFontSize = 10;
		public bool ShowPageNumber;
	}

	public class PdfConverter
	{
		public string LicenseKey { get; set; }
		public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();
		public PdfFooterOptions PdfFooterOptions { get; } = new PdfFooterOptions();

		static PdfConverter()
		{
			if (GlobalFontSettings.FontResolver == null)
				GlobalFontSettings.FontResolver = new DejaVuFontResolver();
		}

		/// <summary>A new document whose first pages hold the rendered HTML.</summary>
		public Document GetPdfDocumentObjectFromHtmlString(string html)
		{
			Document doc = new Document(this);
			doc.Pages.AddNewPage().AddElement(new HtmlToPdfElement(0, 0, html, null));
			return doc;
		}

		public void SavePdfFromHtmlFileToFile(string htmlFile, string pdfFile)
		{
			string full = Path.GetFullPath(htmlFile);
			if (!File.Exists(full))
				throw new FileNotFoundException("Could not find file '" + full + "'.", full);
			Document doc = new Document(this);
			doc.Pages.AddNewPage().Place(full, 0, 0);
			doc.Save(pdfFile);
		}

		/// <summary>Runs wkhtmltopdf on one HTML file (A4, the top margin and the bottom margin with the footer's room kept free).</summary>
		internal void Render(string htmlFile, string pdfFile)
		{
			PdfDocumentOptions o = PdfDocumentOptions;
			float bottom = o.BottomMargin + (o.ShowFooter ? PdfFooterOptions.FooterHeight : 0);
			string args = string.Format(CultureInfo.InvariantCulture,
				"-q --page-size A4 -L 0mm -R 0mm -T {0:0.##}mm -B {1:0.##}mm {2}\"{3}\" \"{4}\"",
				o.TopMargin * 25.4 / 72, bottom * 25.4 / 72,
				o.LiveUrlsEnabled ? "" : "--disable-external-links --disable-internal-links ", htmlFile, pdfFile);
			ProcessStartInfo psi = new ProcessStartInfo("wkhtmltopdf", args);
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
			{
				p.StandardOutput.ReadToEndAsync();
				string err = p.StandardError.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0 || !File.Exists(pdfFile))
				{
					string[] lines = err.Trim().Split('\n');
					throw new Exception("wkhtmltopdf: " + lines[lines.Length - 1].Trim());
				}
			}
		}
	}

	/// <summary>PDFsharp finds no system fonts on Linux: every family is drawn with Debian's DejaVu Sans (fonts-dejavu-core).</summary>
	class DejaVuFontResolver : IFontResolver
	{
		const string Folder = "/usr/share/fonts/truetype/dejavu/";

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(Folder + faceName + ".ttf");
		}
	}
}
