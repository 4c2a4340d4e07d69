// Stand-in for the Winnovative PDF document classes (outside library, not served): only the members
// that 001_SCAPReport calls, kept in a PDFsharp document. An HTML element is rendered by wkhtmltopdf
// (see PdfConverter) and its pages are drawn as forms onto the page and, past its end, onto new pages
// that follow it. Save draws the footer (line, text, "Page n of m") on every page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace Winnovative.WnvHtmlConvert.PdfDocument
{
	public class Document
	{
		internal readonly SharpDocument Pdf = new SharpDocument();
		internal readonly PdfConverter Converter;
		readonly List<string> temp = new List<string>();

		public PageCollection Pages { get; }

		internal Document(PdfConverter converter)
		{
			Converter = converter;
			Pages = new PageCollection(this);
		}

		public void AddBookmark(string text, ExplicitDestination destination)
		{
			Pdf.Outlines.Add(text, destination.Page.Page, true);
		}

		public void Save(string fileName)
		{
			if (Converter.PdfDocumentOptions.ShowFooter)
				for (int i = 0; i < Pdf.PageCount; i++)
					drawFooter(Pdf.Pages[i], i + 1);
			Pdf.Save(fileName);
			foreach (string f in temp)
				File.Delete(f);
		}

		void drawFooter(SharpPage page, int number)
		{
			PdfFooterOptions f = Converter.PdfFooterOptions;
			double top = page.Height.Point - Converter.PdfDocumentOptions.BottomMargin - f.FooterHeight;
			string family = f.FooterTextFontType.ToString();
			using (XGraphics gfx = XGraphics.FromPdfPage(page))
			{
				if (f.DrawFooterLine)
					gfx.DrawLine(XPens.Black, 0, top, page.Width.Point, top);
				XRect box = new XRect(10, top + 2, page.Width.Point - 20, f.FooterHeight - 4);
				if (!string.IsNullOrEmpty(f.FooterText))
					gfx.DrawString(f.FooterText, new XFont(family, 10), XBrushes.Black, box, XStringFormats.CenterLeft);
				if (f.ShowPageNumber)
				{
					XColor c = XColor.FromArgb(f.PageNumberTextColor.A, f.PageNumberTextColor.R, f.PageNumberTextColor.G, f.PageNumberTextColor.B);
					gfx.DrawString(string.Format("Page {0} of {1}", number, Pdf.PageCount), new XFont(family, f.PageNumberTextFontSize),
						new XSolidBrush(c), box, XStringFormats.CenterRight);
				}
			}
		}

		/// <summary>A new temporary file name, deleted after Save.</summary>
		internal string TempFile(string extension)
		{
			string name = Path.Combine(Path.GetTempPath(), "wnv-" + Guid.NewGuid().ToString("N") + extension);
			temp.Add(name);
			return name;
		}
	}

	public class PageCollection
	{
		readonly Document doc;

		internal PageCollection(Document doc)
		{
			this.doc = doc;
		}

		public PdfPage AddNewPage()
		{
			return new PdfPage(doc, doc.Pdf.AddPage());
		}
	}

	public class PdfPage
	{
		readonly Document doc;
		internal readonly SharpPage Page;

		internal PdfPage(Document doc, SharpPage page)
		{
			this.doc = doc;
			Page = page;
			page.Size = PdfSharp.PageSize.A4;
		}

		public void AddElement(HtmlToPdfElement element)
		{
			string html = doc.TempFile(".html");
			// UTF-16 with its byte order mark, as the strings made by XslCompiledTransform into a
			// StringWriter say in their meta charset.
			File.WriteAllText(html, element.Html, Encoding.Unicode);
			Place(html, element.X, element.Y);
		}

		/// <summary>Renders the HTML file and draws its first page here, each further page on a new page after this one.</summary>
		internal void Place(string htmlFile, double x, double y)
		{
			string pdf = doc.TempFile(".pdf");
			doc.Converter.Render(htmlFile, pdf);
			XPdfForm form = XPdfForm.FromFile(pdf);
			int index = 0;
			while (doc.Pdf.Pages[index] != Page)
				index++;
			for (int n = 1; n <= form.PageCount; n++)
			{
				SharpPage target = n == 1 ? Page : doc.Pdf.InsertPage(index + n - 1);
				target.Size = PdfSharp.PageSize.A4;
				form.PageNumber = n;
				using (XGraphics gfx = XGraphics.FromPdfPage(target))
					gfx.DrawImage(form, x, y);
			}
		}
	}

	public class HtmlToPdfElement
	{
		internal readonly float X, Y;
		internal readonly string Html;

		public HtmlToPdfElement(float x, float y, string htmlString, string baseUrl)
		{
			X = x;
			Y = y;
			Html = htmlString;
		}
	}

	public class ExplicitDestination
	{
		internal readonly PdfPage Page;

		public ExplicitDestination(PdfPage page)
		{
			Page = page;
		}
	}
}
