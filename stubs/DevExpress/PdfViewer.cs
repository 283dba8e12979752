// Stand-in for DevExpress.Xpf.PdfViewer: PdfViewerControl holds the document stream and offers zoom
// and print commands (print hands the PDF to the system's PDF handler); WPF itself cannot draw PDF
// pages, so the control shows the document's size.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.PdfViewer
{
	public class PdfCommandProvider : DependencyObject
	{
	}

	public class PdfViewerControl : ContentControl
	{
		public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty.Register(
			"DocumentSource", typeof(object), typeof(PdfViewerControl), new PropertyMetadata(null, OnDocumentSourceChanged));

		public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
			"ZoomFactor", typeof(double), typeof(PdfViewerControl), new PropertyMetadata(1.0, OnZoomFactorChanged));

		private readonly TextBlock _text = new TextBlock { Margin = new Thickness(8) };

		public PdfViewerControl()
		{
			Content = _text;
			ZoomInCommand = new DelegateCommand(() => ZoomFactor *= 1.25);
			ZoomOutCommand = new DelegateCommand(() => ZoomFactor /= 1.25);
			PrintDocumentCommand = new DelegateCommand(PrintDocument, () => DocumentSource != null);
		}

		public object DocumentSource
		{
			get { return GetValue(DocumentSourceProperty); }
			set { SetValue(DocumentSourceProperty, value); }
		}

		public double ZoomFactor
		{
			get { return (double)GetValue(ZoomFactorProperty); }
			set { SetValue(ZoomFactorProperty, value); }
		}

		public PdfCommandProvider CommandProvider { get; set; }

		public ICommand ZoomInCommand { get; }
		public ICommand ZoomOutCommand { get; }
		public ICommand PrintDocumentCommand { get; }

		private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var viewer = (PdfViewerControl)d;
			var stream = e.NewValue as Stream;
			// Shows only the byte count instead of the pages that DevExpress's viewer renders. A
			// file path set as DocumentSource shows nothing here, though printing still copies
			// that file.
			viewer._text.Text = stream == null ? string.Empty : string.Format("PDF document ({0:N0} bytes)", stream.Length);
		}

		private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var viewer = (PdfViewerControl)d;
			viewer._text.LayoutTransform = new ScaleTransform((double)e.NewValue, (double)e.NewValue);
		}

		private void PrintDocument()
		{
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
			var source = DocumentSource as Stream;
			if (source != null)
			{
				source.Position = 0;
				using (var file = File.Create(path))
					source.CopyTo(file);
			}
			else if (DocumentSource is string)
			{
				File.Copy((string)DocumentSource, path);
			}
			Process.Start(new ProcessStartInfo(path) { Verb = "print", UseShellExecute = true });
		}
	}
}
