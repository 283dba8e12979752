/*
 * Builds WPF visuals for result tables and rich-text documents. GetTableContent turns a
 * TableViewModel into a StackPanel, splitting transcritical tables into two titled grids, and
 * GetTable lays each one out as a Grid of bordered header and value cells. Cell colours come from
 * the dictionaries passed to the constructor and from brushes created there once. Titles and
 * tooltips are looked up through the language provider by key. The three FromHtmlString methods
 * rewrite a small set of HTML tags into FlowDocument XAML by plain string replacement and parse
 * it, returning null if anything throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;

using Microsoft.Win32;


using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectBusiness;

using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Tools
{
	public class XamlFactory
	{
		#region Private Properties
		private ILanguageProvider LanguageTranslator { get; set; }

		/// <summary>
		/// Maps an error code string to a colour string that BrushConverter can parse; codes with
		/// no entry get a red background.
		/// </summary>
		private Dictionary<string, string> ErrorColour { get; set; }

		/// <summary>
		/// Keyed by table ViewParameter, and it must hold a "Default" entry for parameters without
		/// their own colour.
		/// </summary>
		private Dictionary<string, string> TableTextColour { get; set; }

		private BrushConverter CurrentBrushConverter { get; set; }

		private Brush TableBorderBrush { get; set; }

		private Brush TableHeaderBorderBrush { get; set; }

		private Brush TableTitleBrush { get; set; }

		private LinearGradientBrush TableHeaderBrush { get; set; }
		#endregion Private Properties

		#region Constructor

		public XamlFactory(ILanguageProvider languageTranslator, Dictionary<string, string> errorColour, Dictionary<string, string> tableTextColour)
		{
			this.LanguageTranslator = languageTranslator;
			this.ErrorColour = errorColour;
			this.TableTextColour = tableTextColour;

			// Setup system brushes
			this.CurrentBrushConverter = new BrushConverter();
			// These brush instances are shared by every cell this factory builds, so changing one
			// would restyle all of them.
			this.TableBorderBrush = (Brush)this.CurrentBrushConverter.ConvertFrom("#FFA0BBDB");
			this.TableHeaderBorderBrush = (Brush)this.CurrentBrushConverter.ConvertFrom("#FF2A5C99");
			this.TableTitleBrush = (Brush)this.CurrentBrushConverter.ConvertFrom("#FF325A8C");
			// A vertical gradient from top (offset 0) to bottom (offset 1), used for header and
			// corner cells.
			this.TableHeaderBrush = new LinearGradientBrush();
			this.TableHeaderBrush.StartPoint = new Point(0, 0);
			this.TableHeaderBrush.EndPoint = new Point(0, 1);
			this.TableHeaderBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0x77, 0xA5, 0xDB), 0));
			this.TableHeaderBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0x2A, 0x5C, 0x99), 1));
			#endregion Constructor
		}

		public StackPanel GetTableContent(TableViewModel table)
		{
			// Condensing-unit tables stay a single grid even when they are transcritical.
			if (table.IsTranscritical && table.TableType != ProductClass.CondUnit)
			{
				return GetTranscriticalTableContent(table);
			}

			return new StackPanel
			{
				Children = { GetTable(table) },
			};
		}

		private StackPanel GetTranscriticalTableContent(TableViewModel table)
		{
			// The split point is the row just before the first IsTranscritHeader row. With the
			// header at index 3, rows 0 to 2 are subcritical. With it at index 0, the value is -1
			// and every row goes to the transcritical half. With no header row, the value stays 0,
			// so only row 0 is subcritical.
			int lastSubcriticalRowIndex = 0;
			for (int i = 0; i < table.RowData.Count; ++i)
			{
				if (table.RowData[i].IsTranscritHeader)
				{
					lastSubcriticalRowIndex = i - 1;
					break;
				}
			}

			// Both halves take the same ColumnHeaders list, so columns and header cells line up
			// across the two grids.
			TableViewModel subcriticalTable = new TableViewModel();
			subcriticalTable.ViewParameter = table.ViewParameter;
			subcriticalTable.ColumnHeaders = table.ColumnHeaders;
			subcriticalTable.IsTranscritical = false;
			subcriticalTable.SubCooling = table.SubCooling;

			TableViewModel transcriticalTable = new TableViewModel();
			transcriticalTable.ViewParameter = table.ViewParameter;
			transcriticalTable.ColumnHeaders = table.ColumnHeaders;
			transcriticalTable.IsTranscritical = true;
			transcriticalTable.SubCooling = table.SubCooling;

			// Split the data
			for (int i = 0; i < table.RowData.Count; ++i)
			{
				if (i <= lastSubcriticalRowIndex)
				{
					subcriticalTable.RowData.Add(table.RowData[i]);
				}
				else
				{
					transcriticalTable.RowData.Add(table.RowData[i]);
				}
			}

			// Split the operating conditions marker
			if (table.ShowOpConds)
			{
				// The marker row is rebased into whichever half holds it. With 4 subcritical rows
				// and OpCondsRow 6, the transcritical table gets row 2; with OpCondsRow 3, the
				// subcritical table keeps row 3.
				if (table.OpCondsRow < subcriticalTable.RowData.Count)
				{
					subcriticalTable.OpCondsColumn = table.OpCondsColumn;
					subcriticalTable.OpCondsRow = table.OpCondsRow;
					subcriticalTable.ShowOpConds = true;
					transcriticalTable.ShowOpConds = false;
				}
				else
				{
					transcriticalTable.OpCondsColumn = table.OpCondsColumn;
                    transcriticalTable.OpCondsRow = table.OpCondsRow - subcriticalTable.RowData.Count;
					transcriticalTable.ShowOpConds = true;
					subcriticalTable.ShowOpConds = false;
				}
			}

			// The translated text carries {subcooling} and {subcooling_unit} placeholders; the
			// unit may arrive HTML-encoded as &#176;, so it is turned into a degree sign here.
			TextBlock title = this.GetTableTitle(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SubcriticalDataTable")
				.Replace("{subcooling}", subcriticalTable.SubCooling.ToString("N1"))
				.Replace("{subcooling_unit}", table.TempDiffUnit.Replace("&#176;", "°")));
			// The second title gets a larger top margin so it stands apart from the grid above it.
			title.Margin = new Thickness(0, 5, 0, 5);
			Border subcriticalTableControl = this.GetTable(subcriticalTable);

			TextBlock title2 = this.GetTableTitle(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TranscriticalDataTable"));
			title2.Margin = new Thickness(0, 15, 0, 5);
			Border transcriticalTableControl = this.GetTable(transcriticalTable);

			// Children are stacked in reading order: title, subcritical grid, title, transcritical
			// grid.
			return new StackPanel
			{
				Children = { title, subcriticalTableControl, title2, transcriticalTableControl },
				Background = Brushes.Transparent
			};
		}

		private TextBlock GetTableTitle(string text)
		{
			return new TextBlock()
			{
				Text = text,
				FontSize = 14,
				HorizontalAlignment = HorizontalAlignment.Left,
				Foreground = this.TableTitleBrush
			};
		}

		private Border GetTable(TableViewModel table)
		{
			// Throws KeyNotFoundException if the parameter is missing and there is no "Default"
			// key.
			String groupTextColour = TableTextColour.ContainsKey(table.ViewParameter) ? TableTextColour[table.ViewParameter] : TableTextColour["Default"];

			// Outer Border
			Border outerBorder = new Border();
			outerBorder.UseLayoutRounding = true;
			outerBorder.BorderThickness = new Thickness(1, 1, 0, 0);
			outerBorder.BorderBrush = this.TableHeaderBorderBrush;
			outerBorder.Background = Brushes.Transparent;
			outerBorder.HorizontalAlignment = HorizontalAlignment.Left;

			Grid resultsGrid = new Grid();
			resultsGrid.Background = Brushes.Transparent;
			resultsGrid.UseLayoutRounding = true;
			outerBorder.Child = resultsGrid;

			// Lays out ColumnHeaders.Count + 2 columns: a 55-pixel row-header column, one column
			// per data header, and a trailing Auto column. With 3 headers and 2 stored widths, the
			// widths are 55, w0, w1, 55 (the default), then Auto.
			for (int j = 0; j <= (table.ColumnHeaders.Count + 1); ++j)
			{
				if (j == 0)
				{
					resultsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55) });
				}
				else if (j < (table.ColumnHeaders.Count + 1))
				{
					int w = 55;
					if (j < (table.ColumnWidths.Count + 1))
					{
						w = table.ColumnWidths[j - 1];
					}
					// MinWidth and MaxWidth bound how far the splitters added below can drag a
					// data column.
					resultsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(w), MinWidth = 40, MaxWidth = 200 });
				}
				else
				{
					resultsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
				}
			}

			// The corner cell has no Grid position set, so it falls in row 0, column 0.
			resultsGrid.Children.Add(GetTopCornerCell(table.TableType == ProductClass.CondUnit, table.IsTranscritical, table.IsNewCoolLT, table.IsEvapOnly));

			// One header row 26 pixels high, then a 22-pixel row for each data row.
			for (int j = 0; j <= table.RowData.Count; ++j)
			{
				resultsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((j == 0) ? 26 : 22) });
			}
			for (int j = 0; j < table.ColumnHeaders.Count; ++j)
			{
				// Header cells are offset by one column because column 0 holds the row headers.
				resultsGrid.Children.Add(GetTableHeaderCell(table.ColumnHeaders[j], j + 1, 0));
			}
			for (int j = 0; j < table.RowData.Count; ++j)
			{
				// Evap-only tables keep the row-header column but leave it blank.
				var header = table.IsEvapOnly ? string.Empty : table.RowData[j].Header;
				resultsGrid.Children.Add(GetTableHeaderCell(header, 0, j + 1));
			}
			for (int j = 0; j < table.RowData.Count; ++j)
			{
				for (int k = 0; k < table.ColumnHeaders.Count; ++k)
				{
					// OpCondsColumn and OpCondsRow are zero-based data positions, matching k and j
					// before the +1 grid offset.
					bool containsOpCondsMarker = table.ShowOpConds && table.OpCondsColumn == k && table.OpCondsRow == j;

					// Each row's RowValues, ErrorValues, Selectable and CellContentCanBeShown must
					// hold at least ColumnHeaders.Count entries. A cell whose content cannot be
					// shown is passed as an error cell.
					resultsGrid.Children.Add(GetTableCell(table.RowData[j].RowValues[k], table.RowData[j].ErrorValues[k], table.RestrictionCode, k + 1, j + 1, groupTextColour, table.IsTranscritical, containsOpCondsMarker, table.RowData[j].Selectable[k], !table.RowData[j].CellContentCanBeShown[k]));
				}
			}

			// Adds one splitter per data column, right-aligned in that column and spanning every
			// row, so dragging resizes that column. Tag holds the zero-based data column index.
			// Opacity 0 hides the splitter without removing it from hit testing.
			for (int j = 1; j <= table.ColumnHeaders.Count; ++j)
			{
				GridSplitter columnSplitter = new GridSplitter()
				{
					Width = 5,
					HorizontalAlignment = HorizontalAlignment.Right,
					VerticalAlignment = VerticalAlignment.Stretch,
					Background = Brushes.Transparent,
					Foreground = Brushes.Transparent,
					Tag = j - 1,
					Opacity = 0,
				};
				resultsGrid.Children.Add(columnSplitter);
				Grid.SetColumn(columnSplitter, j);
				Grid.SetRowSpan(columnSplitter, table.RowData.Count + 1);
			}

			return outerBorder;
		}

		/// <summary>
		/// The first matching case wins: condensing unit (with its own NewCoolLT variant), then
		/// evap-only, then transcritical, then the plain case.
		/// </summary>
		private Border GetTopCornerCell(bool isCondensingUnit, bool isTranscritical, bool isNewCoolLT, bool isEvapOnly)
		{
			Border topLeftCornerBorder = new Border();
			topLeftCornerBorder.UseLayoutRounding = true;
			topLeftCornerBorder.BorderThickness = new Thickness(0, 0, 1, 1);
			topLeftCornerBorder.BorderBrush = this.TableHeaderBorderBrush;
			topLeftCornerBorder.Background = this.TableHeaderBrush;
			if (isCondensingUnit)
			{
				if (isNewCoolLT)
				{
					topLeftCornerBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTcMTev.xaml");
				}
				else
				{
					topLeftCornerBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTamb.xaml");
				}
			}
			else if (isEvapOnly)
			{
				// The evap-only corner shows translated text in a 53 by 30 grid inside a Viewbox,
				// which scales it to the cell.
				Viewbox viewbox = new Viewbox();
				Grid content = new Grid() { Width = 53, Height = 30 };
				var text = new TextBlock()
				{
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
					FontSize = 14,
					Padding = new Thickness(0, 0, 0, 2),
					FontFamily = new FontFamily("Tahoma"),
					Foreground = (Brush)CurrentBrushConverter.ConvertFrom("#FFFFFFFF"),
					Text = LanguageTranslator.GetTranslatedWord(LanguageTranslator.CurrentLanguage, "Evap")
				};
				content.Children.Add(text);
				viewbox.Child = content;
				topLeftCornerBorder.Child = viewbox;
			}
			else if (isTranscritical)
			{
				topLeftCornerBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTgc.xaml");
			}
			else
			{
				topLeftCornerBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTc.xaml");
			}
			return topLeftCornerBorder;
		}

		private Viewbox GetTopCornerCellXaml(string uri)
		{
			// Each call parses the resource again and returns a new Viewbox, so every table gets
			// its own element to host.
			return (Viewbox)XamlReader.Load(new XmlTextReader(Application.GetResourceStream(new Uri(uri, UriKind.Relative)).Stream));
		}

		private Border GetTableHeaderCell(string cellContent, int columnIndex, int rowIndex)
		{
			Border headerBorder = new Border();
			headerBorder.BorderThickness = new Thickness(0, 0, 1, 1);
			headerBorder.BorderBrush = this.TableHeaderBorderBrush;
			headerBorder.UseLayoutRounding = true;
			headerBorder.Background = this.TableHeaderBrush;
			headerBorder.SetValue(Grid.ColumnProperty, columnIndex);
			headerBorder.SetValue(Grid.RowProperty, rowIndex);

			// Empty header text still leaves a drawn, bordered cell, just with no child.
			if (!string.IsNullOrEmpty(cellContent))
			{
				TextBlock cellTextBlock = new TextBlock();
				cellTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
				cellTextBlock.VerticalAlignment = VerticalAlignment.Center;
				cellTextBlock.Text = cellContent;
				cellTextBlock.Foreground = Brushes.White;
				cellTextBlock.TextAlignment = TextAlignment.Center;

				headerBorder.Child = cellTextBlock;
			}

			return headerBorder;
		}

		private Border GetTableCell(string cellContent, string errorContent, int restrictionCode, int columnIndex, int rowIndex, string textColour, bool isTranscritical, bool isSelected, bool isSelectable, bool isError)
		{
			// A selected cell gets white text here and a selection background at the end, which
			// overrides any error colour.
			if (isSelected)
			{
				textColour = "#FFFFFFFF";
			}

			DisplayTableCell resultsBorder = new DisplayTableCell();
			resultsBorder.UseLayoutRounding = true;
			resultsBorder.BorderThickness = new Thickness(0, 0, 1, 1);
			resultsBorder.BorderBrush = this.TableBorderBrush;
			resultsBorder.SetValue(Grid.ColumnProperty, columnIndex);
			resultsBorder.SetValue(Grid.RowProperty, rowIndex);
			resultsBorder.IsSelectable = isSelectable;

			// The error tooltip key is "Error_<code>_popup"; for example, the code "NoData" gives
			// "Error_NoData_popup".
			if (!string.IsNullOrWhiteSpace(errorContent))
			{
				resultsBorder.ToolTip = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Error_" + errorContent + "_popup");

				if (this.ErrorColour.ContainsKey(errorContent))
				{
					resultsBorder.Background = (Brush)this.CurrentBrushConverter.ConvertFrom(this.ErrorColour[errorContent]);
				}
				else
				{
					resultsBorder.Background = Brushes.Red;
				}
			}
			else
			{
				resultsBorder.Background = Brushes.White;
			}

			if (!string.IsNullOrEmpty(cellContent))
			{
				TextBlock cellTextBlock = new TextBlock();
				cellTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
				cellTextBlock.VerticalAlignment = VerticalAlignment.Center;
				cellTextBlock.TextAlignment = TextAlignment.Center;
				cellTextBlock.Foreground = (Brush)this.CurrentBrushConverter.ConvertFrom(textColour);
				cellTextBlock.Background = Brushes.Transparent;

				// Error cells get a TextBlock with no text, so only the background and tooltip
				// show.
				if (!isError)
				{
					cellTextBlock.Text = cellContent;

					// A positive restriction code replaces the error tooltip set above. A NoData
					// error then replaces it again, so NoData takes precedence.
					if (restrictionCode > 0)
					{
						resultsBorder.ToolTip = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, string.Format("Restriction{0}_popup", restrictionCode));
					}

					if (errorContent == ErrorCode.NoData.ToString())
					{
						resultsBorder.ToolTip = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Error_" + errorContent + "_popup");
					}
				}

				resultsBorder.Child = cellTextBlock;
			}

			if (isSelected)
			{
				resultsBorder.Background = (Brush)this.CurrentBrushConverter.ConvertFrom("#ff3399ff");
			}

			// CellData holds zero-based indices, undoing the +1 grid offset of the header row and
			// column.
			resultsBorder.CellData = new TableCellDataViewModel()
			{
				ColumnIndex = columnIndex - 1,
				RowIndex = rowIndex - 1,
				IsTranscrit = isTranscritical,
			};

			return resultsBorder;
		}

		/// <summary>
		/// Produces a FlowDocument in which the whole body sits inside one Section and one open
		/// Paragraph, which the tag rewrites below depend on.
		/// </summary>
		public FlowDocument GetDocumentFromHtmlString(string html)
		{
			FlowDocument document;
			try
			{
				// Every & is escaped, so the input must not already contain entities. &amp; would
				// become &amp;amp; and show literally.
				string xaml = (html ?? string.Empty).Replace("&", "&amp;");

				//I am sure there is a better way of doing this. This will work for the simple case. 
				xaml = xaml.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
				// Block tags close the current paragraph and reopen one afterwards. For example,
				// "a<h2>T</h2>b" becomes "<Paragraph>a</Paragraph><Paragraph FontSize=18
				// Bold>T</Paragraph><Paragraph>b</Paragraph>" once wrapped.
				xaml = xaml.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");

				xaml = xaml.Replace("<p>", "<Paragraph>").Replace("</p>", "</Paragraph>");

				// All three common spellings of the break tag are handled; any other spelling
				// passes through unchanged.
				xaml = xaml.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");

				xaml = xaml.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
				xaml = xaml.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");

				xaml = xaml.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
				xaml = xaml.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");

				xaml = xaml.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");

				// A list cannot sit inside a Paragraph, so the paragraph is closed before the list
				// and reopened after it.
				xaml = xaml.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
				xaml = xaml.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

				// Tables are rewritten last, after inline tags, using the same close-then-reopen
				// pattern.
				xaml = this.ConvertTableHtmlToXaml(xaml);

				xaml = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:local=\"clr-namespace:MARS\"><Section><Paragraph>" + xaml + "</Paragraph></Section></FlowDocument>";
				// This drops the empty paragraphs left by the close-then-reopen pattern, for
				// example when the input starts with a heading.
				xaml = xaml.Replace("<Paragraph></Paragraph>", string.Empty);
				// This is a single pass, so a paragraph ending in two breaks keeps one of them.
				xaml = xaml.Replace("<LineBreak /></Paragraph>", "</Paragraph>");

				// Any exception, including malformed XAML from unbalanced input, is logged and
				// makes the method return null, so callers must handle null.
				document = (FlowDocument)XamlReader.Parse(xaml);
			}
			catch (Exception ex)
			{
				ex.ToDebugLog();
				document = null;
			}
			return document;
		}

		/// <summary>
		/// Every row group (head, body, foot) becomes a TableRowGroup. Each td gets a Paragraph
		/// because a TableCell holds blocks, not text.
		/// </summary>
		protected string ConvertTableHtmlToXaml(string html)
		{
			return (html ?? string.Empty)
					.Replace("<table>", "</Paragraph><Table>").Replace("</table>", "</Table><Paragraph>")

					.Replace("<thead>", "<TableRowGroup>").Replace("</thead>", "</TableRowGroup>")
					.Replace("<tbody>", "<TableRowGroup>").Replace("</tbody>", "</TableRowGroup>")
					.Replace("<tfoot>", "<TableRowGroup>").Replace("</tfoot>", "</TableRowGroup>")

					.Replace("<tr>", "<TableRow>").Replace("</tr>", "</TableRow>")
					.Replace("<td>", "<TableCell><Paragraph>").Replace("</td>", "</Paragraph></TableCell>")
				;
		}

		/// <summary>
		/// Same rewrite as GetDocumentFromHtmlString but with no Section or Paragraph wrapper. The
		/// input must therefore form block elements itself; loose text or a leading heading leaves
		/// unbalanced tags, the parse throws, and null is returned.
		/// </summary>
		public FlowDocument GetInfoDocumentFromHtmlString(string html)
		{
			FlowDocument document;
			try
			{
				string xaml = (html ?? string.Empty).Replace("&", "&amp;");

				//I am sure there is a better way of doing this. This will work for the simple case. 
				xaml = xaml.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");

				xaml = xaml.Replace("<p>", "<Paragraph>").Replace("</p>", "</Paragraph>");

				xaml = xaml.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");

				xaml = xaml.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
				xaml = xaml.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");

				xaml = xaml.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
				xaml = xaml.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");

				xaml = xaml.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");

				xaml = xaml.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
				xaml = xaml.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

				xaml = this.ConvertTableHtmlToXaml(xaml);

				xaml = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:local=\"clr-namespace:MARS\">" + xaml + "</FlowDocument>";
				xaml = xaml.Replace("<Paragraph></Paragraph>", string.Empty);
				xaml = xaml.Replace("<LineBreak /></Paragraph>", "</Paragraph>");

				document = (FlowDocument)XamlReader.Parse(xaml);
			}
			catch (Exception ex)
			{
				ex.ToDebugLog();
				document = null;
			}
			return document;
		}

		public FlowDocument GetReleaseNotesDocumentFromHtmlString(string html)
		{
			FlowDocument document;
			try
			{
				// Raw newlines are stripped so that only br and p tags produce line breaks.
				string xaml = (html ?? string.Empty).Replace("&", "&amp;").Replace("\n", string.Empty).Replace("\r", string.Empty);

				//I am sure there is a better way of doing this. This will work for the simple case. 
				xaml = xaml.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
				xaml = xaml.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");

				// Paragraphs become text followed by two line breaks instead of separate Paragraph
				// blocks.
				xaml = xaml.Replace("<p>", string.Empty).Replace("</p>", "<br /><br />");

				xaml = xaml.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");

				xaml = xaml.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
				xaml = xaml.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");

				xaml = xaml.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
				xaml = xaml.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");

				xaml = xaml.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");

				xaml = xaml.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
				xaml = xaml.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

				xaml = this.ConvertTableHtmlToXaml(xaml);

				xaml = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:local=\"clr-namespace:MARS\">" + xaml + "</FlowDocument>";
				xaml = xaml.Replace("<Paragraph></Paragraph>", string.Empty);
				// Repeats until no trailing break remains. For example, "x<LineBreak /><LineBreak
				// /></Paragraph>" needs two passes to become "x</Paragraph>".
				while (xaml.Contains("<LineBreak /></Paragraph>"))
				{
					xaml = xaml.Replace("<LineBreak /></Paragraph>", "</Paragraph>");
				}

				document = (FlowDocument)XamlReader.Parse(xaml);
			}
			catch (Exception ex)
			{
				ex.ToDebugLog();
				document = null;
			}
			return document;
		}
	}
}
