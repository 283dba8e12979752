// Stand-in for DevExpress.Xpf.LayoutControl.FlowLayoutControl: a WrapPanel whose children's order and
// sizes can be written to and read back from XML (one Element per named child, by ID).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
	public class FlowLayoutControl : WrapPanel
	{
		public void WriteToXML(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("FlowLayoutControl");
			foreach (var child in Children.OfType<FrameworkElement>().Where(c => !string.IsNullOrEmpty(c.Name)))
			{
				xmlWriter.WriteStartElement("Element");
				xmlWriter.WriteAttributeString("ID", child.Name);
				if (!double.IsNaN(child.Width))
					xmlWriter.WriteAttributeString("Width", child.Width.ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString("Height", child.ActualHeight.ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();
		}

		public void ReadFromXML(XmlReader xmlReader)
		{
			var doc = new XmlDocument();
			doc.Load(xmlReader);
			var children = Children.OfType<FrameworkElement>().ToList();
			var ordered = new List<FrameworkElement>();
			foreach (XmlElement element in doc.GetElementsByTagName("Element"))
			{
				var child = children.FirstOrDefault(c => c.Name == element.GetAttribute("ID"));
				if (child == null || ordered.Contains(child))
					continue;
				double size;
				if (double.TryParse(element.GetAttribute("Width"), NumberStyles.Float, CultureInfo.InvariantCulture, out size))
					child.Width = size;
				if (double.TryParse(element.GetAttribute("Height"), NumberStyles.Float, CultureInfo.InvariantCulture, out size) && size > 0)
					child.Height = size;
				ordered.Add(child);
			}
			// Children not named in the file keep their place after the stored ones.
			ordered.AddRange(children.Where(c => !ordered.Contains(c)));
			Children.Clear();
			foreach (var child in ordered)
				Children.Add(child);
		}
	}
}
