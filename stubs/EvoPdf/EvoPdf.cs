// Stand-in for the EvoPdf HTML-to-PDF converter that 008_SelectDesktop's Tools/Reporting.cs calls: a
// plain converter written on iTextSharp.LGPLv2.Core. The HTML goes through iTextSharp's simple HTML
// parser (no CSS layout), header and footer HTML are drawn in bands of the given heights on every
// page, and documents are joined page by page.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using IText = iTextSharp.text;

namespace EvoPdf
{
	public enum PdfPageSize { A4 }

	public enum PdfCompressionLevel { NoCompression, Normal, Best }

	public enum PdfPageOrientation { Portrait, Landscape }

	public class PdfDocumentOptions
	{
		public PdfPageSize PdfPageSize { get; set; }
		public PdfCompressionLevel PdfCompressionLevel { get; set; } = PdfCompressionLevel.Normal;
		public PdfPageOrientation PdfPageOrientation { get; set; }
		public bool ShowHeader { get; set; }
		public bool ShowFooter { get; set; }
	}

	public class PdfBookmarkOptions
	{
		/// <summary>
		/// Never read in this stub, so no bookmarks are made; EvoPdf adds a bookmark for each HTML
		/// element these selectors match.
		/// </summary>
		public string[] HtmlElementSelectors { get; set; }
	}

	public class HtmlToPdfElement
	{
		public HtmlToPdfElement(float x, float y, string htmlString, string baseUrl)
		{
			X = x;
			Y = y;
			HtmlString = htmlString;
			BaseUrl = baseUrl;
		}

		public float X { get; }
		public float Y { get; }
		public string HtmlString { get; }
		/// <summary>
		/// Never read in this stub, so relative image and link URLs in header or footer HTML are
		/// not resolved; EvoPdf resolves them against this base URL.
		/// </summary>
		public string BaseUrl { get; }
	}

	public class PdfHeaderOptions
	{
		internal readonly List<HtmlToPdfElement> Elements = new List<HtmlToPdfElement>();
		public float HeaderHeight { get; set; }
		public void AddElement(HtmlToPdfElement element) { Elements.Add(element); }
	}

	public class PdfFooterOptions
	{
		internal readonly List<HtmlToPdfElement> Elements = new List<HtmlToPdfElement>();
		public float FooterHeight { get; set; }
		public void AddElement(HtmlToPdfElement element) { Elements.Add(element); }
	}

	public class PdfConverter
	{
		private const float Margin = 36f;

		/// <summary>
		/// Never read in this stub; EvoPdf uses the key to leave its evaluation mode.
		/// </summary>
		public string LicenseKey { get; set; }
		public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();
		public PdfBookmarkOptions PdfBookmarkOptions { get; } = new PdfBookmarkOptions();
		public PdfHeaderOptions PdfHeaderOptions { get; } = new PdfHeaderOptions();
		public PdfFooterOptions PdfFooterOptions { get; } = new PdfFooterOptions();

		public Document GetPdfDocumentObjectFromHtmlString(string htmlString)
		{
			// Every page is A4 here whatever PdfPageSize holds, unlike EvoPdf, which offers many
			// page sizes.
			var pageSize = PdfDocumentOptions.PdfPageOrientation == PdfPageOrientation.Landscape ? IText.PageSize.A4.Rotate() : IText.PageSize.A4;
			var headerHeight = PdfDocumentOptions.ShowHeader ? PdfHeaderOptions.HeaderHeight : 0f;
			var footerHeight = PdfDocumentOptions.ShowFooter ? PdfFooterOptions.FooterHeight : 0f;
			using (var output = new MemoryStream())
			{
				var doc = new IText.Document(pageSize, Margin, Margin, Margin + headerHeight, Margin + footerHeight);
				var writer = PdfWriter.GetInstance(doc, output);
				writer.CompressionLevel = PdfDocumentOptions.PdfCompressionLevel == PdfCompressionLevel.NoCompression ? PdfStream.NO_COMPRESSION
					: PdfDocumentOptions.PdfCompressionLevel == PdfCompressionLevel.Best ? PdfStream.BEST_COMPRESSION : PdfStream.DEFAULT_COMPRESSION;
				writer.PageEvent = new BandWriter(this, headerHeight, footerHeight);
				doc.Open();
				foreach (var element in ParseHtml(htmlString))
					doc.Add(element);
				doc.Close();
				return new Document(output.ToArray());
			}
		}

		private static IEnumerable<IText.IElement> ParseHtml(string html)
		{
			// a style sheet is left out rather than drawn as text
			using (var reader = new StringReader(Regex.Replace(html ?? string.Empty, "<style.*?</style>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase)))
				return HtmlWorker.ParseToList(reader, new StyleSheet()).Cast<IText.IElement>().ToList();
		}

		/// <summary>Draws the header and footer elements in their bands on each page.</summary>
		private class BandWriter : PdfPageEventHelper
		{
			private readonly PdfConverter _converter;
			private readonly float _headerHeight;
			private readonly float _footerHeight;

			public BandWriter(PdfConverter converter, float headerHeight, float footerHeight)
			{
				_converter = converter;
				_headerHeight = headerHeight;
				_footerHeight = footerHeight;
			}

			public override void OnEndPage(PdfWriter writer, IText.Document document)
			{
				var page = document.PageSize;
				if (_headerHeight > 0)
					DrawBand(writer, _converter.PdfHeaderOptions.Elements, page.Width, page.Height - Margin, _headerHeight);
				if (_footerHeight > 0)
					DrawBand(writer, _converter.PdfFooterOptions.Elements, page.Width, Margin + _footerHeight, _footerHeight);
			}

			private static void DrawBand(PdfWriter writer, IEnumerable<HtmlToPdfElement> elements, float pageWidth, float top, float height)
			{
				foreach (var element in elements)
				{
					var column = new ColumnText(writer.DirectContent);
					column.SetSimpleColumn(Margin + element.X, top - height, pageWidth - Margin, top - element.Y);
					foreach (var part in ParseHtml(element.HtmlString))
						column.AddElement(part);
					column.Go();
				}
			}
		}
	}

	public class PdfPage
	{
		internal PdfPage(byte[] source, int pageNumber)
		{
			Source = source;
			PageNumber = pageNumber;
		}

		internal byte[] Source { get; }
		internal int PageNumber { get; }
	}

	public class PdfPageCollection
	{
		private readonly List<PdfPage> _pages;

		internal PdfPageCollection(List<PdfPage> pages)
		{
			_pages = pages;
		}

		public int Count => _pages.Count;
		public PdfPage this[int index] => _pages[index];
	}

	/// <summary>A PDF document held as a list of pages taken from source PDFs.</summary>
	public class Document
	{
		private readonly List<PdfPage> _pages = new List<PdfPage>();
		private readonly List<Document> _appended = new List<Document>();

		public Document(Stream stream)
		{
			using (var copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				AddPagesOf(copy.ToArray());
			}
		}

		internal Document(byte[] pdf)
		{
			AddPagesOf(pdf);
		}

		public bool AutoCloseAppendedDocs { get; set; }

		public PdfPageCollection Pages => new PdfPageCollection(_pages);

		private void AddPagesOf(byte[] pdf)
		{
			var reader = new PdfReader(pdf);
			for (var i = 1; i <= reader.NumberOfPages; i++)
				_pages.Add(new PdfPage(pdf, i));
			reader.Close();
		}

		public void InsertPage(int index, PdfPage page)
		{
			_pages.Insert(index, page);
		}

		public void AppendDocument(Document document)
		{
			_pages.AddRange(document._pages);
			_appended.Add(document);
		}

		public byte[] Save()
		{
			using (var output = new MemoryStream())
			{
				var doc = new IText.Document();
				var copy = new PdfCopy(doc, output);
				doc.Open();
				var readers = new Dictionary<byte[], PdfReader>();
				foreach (var page in _pages)
				{
					PdfReader reader;
					if (!readers.TryGetValue(page.Source, out reader))
						readers[page.Source] = reader = new PdfReader(page.Source);
					copy.AddPage(copy.GetImportedPage(reader, page.PageNumber));
				}
				doc.Close();
				foreach (var reader in readers.Values)
					reader.Close();
				return output.ToArray();
			}
		}

		public void Close()
		{
			if (AutoCloseAppendedDocs)
				_appended.ForEach(d => d.Close());
			_appended.Clear();
			_pages.Clear();
		}
	}
}
