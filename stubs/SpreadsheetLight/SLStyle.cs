// Stand-in for the SpreadsheetLight package (see SLDocument.cs): the style members that
// R744Booster's ExportManager sets, each remembered only once set, so that applying a style
// changes just those parts of a cell's ClosedXML style.
using System;
using Color = System.Drawing.Color;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SpreadsheetLight
{
    public class SLStyle
    {
        public SLStyle()
        {
            Font = new SLFont();
            Fill = new SLFill();
            Border = new SLBorder();
        }

        public SLFont Font { get; set; }
        public SLFill Fill { get; set; }
        public SLBorder Border { get; set; }

        /// <summary>
        /// Excel number format, e.g. "0.00".
        /// </summary>
        public string FormatCode { get; set; }

        internal void ApplyTo(IXLStyle target)
        {
            if (FormatCode != null)
            {
                target.NumberFormat.Format = FormatCode;
            }
            Font.ApplyTo(target.Font);
            Fill.ApplyTo(target.Fill);
            Border.ApplyTo(target.Border);
        }

        /// <summary>
        /// Maps an Open XML value to the ClosedXML value of the same name.
        /// </summary>
        internal static T ToClosedXml<T>(object openXmlValue, T fallback) where T : struct
        {
            T result;
            // A value whose name ClosedXML lacks falls back to the given default in this stub,
            // where SpreadsheetLight writes the Open XML value into the file as it stands.
            return Enum.TryParse(openXmlValue.ToString(), true, out result) ? result : fallback;
        }
    }

    public class SLFont
    {
        private bool? bold;
        private UnderlineValues? underline;
        private Color? fontColor;

        public bool Bold
        {
            get { return bold ?? false; }
            set { bold = value; }
        }

        public UnderlineValues Underline
        {
            get { return underline ?? UnderlineValues.None; }
            set { underline = value; }
        }

        public Color FontColor
        {
            get { return fontColor ?? Color.Black; }
            set { fontColor = value; }
        }

        internal void ApplyTo(IXLFont target)
        {
            if (bold.HasValue)
            {
                target.Bold = bold.Value;
            }
            if (underline.HasValue)
            {
                target.Underline = SLStyle.ToClosedXml(underline.Value, XLFontUnderlineValues.Single);
            }
            if (fontColor.HasValue)
            {
                target.FontColor = XLColor.FromColor(fontColor.Value);
            }
        }
    }

    public class SLFill
    {
        private PatternValues? pattern;
        private Color foregroundColor;
        private Color backgroundColor;

        public void SetPattern(PatternValues PatternType, Color ForegroundColor, Color BackgroundColor)
        {
            pattern = PatternType;
            foregroundColor = ForegroundColor;
            backgroundColor = BackgroundColor;
        }

        internal void ApplyTo(IXLFill target)
        {
            if (!pattern.HasValue)
            {
                return;
            }
            target.PatternType = SLStyle.ToClosedXml(pattern.Value, XLFillPatternValues.Solid);
            // For a solid fill ClosedXML paints the background colour.
            target.BackgroundColor = XLColor.FromColor(pattern.Value == PatternValues.Solid ? foregroundColor : backgroundColor);
            target.PatternColor = XLColor.FromColor(foregroundColor);
        }
    }

    public class SLBorder
    {
        public SLBorder()
        {
            TopBorder = new SLBorderProperties();
            BottomBorder = new SLBorderProperties();
            LeftBorder = new SLBorderProperties();
            RightBorder = new SLBorderProperties();
        }

        public SLBorderProperties TopBorder { get; set; }
        public SLBorderProperties BottomBorder { get; set; }
        public SLBorderProperties LeftBorder { get; set; }
        public SLBorderProperties RightBorder { get; set; }

        internal void ApplyTo(IXLBorder target)
        {
            if (TopBorder.IsSet)
            {
                target.TopBorder = TopBorder.ToClosedXml();
            }
            if (BottomBorder.IsSet)
            {
                target.BottomBorder = BottomBorder.ToClosedXml();
            }
            if (LeftBorder.IsSet)
            {
                target.LeftBorder = LeftBorder.ToClosedXml();
            }
            if (RightBorder.IsSet)
            {
                target.RightBorder = RightBorder.ToClosedXml();
            }
        }
    }

    public class SLBorderProperties
    {
        private BorderStyleValues? borderStyle;

        public BorderStyleValues BorderStyle
        {
            get { return borderStyle ?? BorderStyleValues.None; }
            set { borderStyle = value; }
        }

        internal bool IsSet
        {
            get { return borderStyle.HasValue; }
        }

        internal XLBorderStyleValues ToClosedXml()
        {
            return SLStyle.ToClosedXml(BorderStyle, XLBorderStyleValues.Thin);
        }
    }
}
