/*
 * Renders operating-envelope charts for the current project into GDI+ bitmaps. Each public entry
 * point stores the size, font and colours in fields and fetches an EnvelopeCollectionViewModel
 * from the view-model factory. When the collection has neither solid nor dashed envelopes, it
 * returns an unpainted bitmap. Drawing follows a fixed order: the axis ranges are copied into
 * _xStart/_xEnd/_yStart/_yEnd, then DrawAxes computes _plot, and only after that can scale map
 * evaporating/condensing values to pixels for DrawEnvelopes and the operating-point cross. The
 * keyed variant draws the chart in all but the rightmost 300 pixels and builds a legend there,
 * each row advancing a shared vertical cursor. All layout state lives in instance fields that
 * every call overwrites.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;

using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class EnvelopeBitmapGenerator : IEnvelopeBitmapGenerator
    {
        private IViewModelFactory _viewModelFactory;
        private IViewModelFactory ViewModelFactory
        {
            get { return this._viewModelFactory; }
        }

        private ILanguageProvider _languageTranslator;
        private string _language;

        /// <summary>
        /// Pixel margins. The top margin bounds the vertical grid lines and is subtracted twice
        /// inside scale. Left and bottom, together with a secondary-axis offset, shrink the plot
        /// rectangle in DrawAxes. The right margin ends the x axis and the full-width horizontal
        /// lines.
        /// </summary>
        private int _topMargin = 8;
        private int _leftMargin = 35;
        private int _rightMargin = 5;
        private int _bottomMargin = 30;
        /// <summary>
        /// Height of one text line in _font, measured in GetEnvelopeKeyImage; key swatches use half
        /// of it to sit level with the first line of their label.
        /// </summary>
        private float _lineHeight;

        /// <summary>
        /// Set only by DrawAxes and read by scale, so it must be recomputed for each image before
        /// any value is mapped to pixels.
        /// </summary>
        private Rectangle _plot;
        /// <summary>
        /// Axis value ranges copied from the collection; scale maps these bounds onto the edges of
        /// _plot.
        /// </summary>
        private int _yStart, _yEnd, _xStart, _xEnd;
        /// <summary>
        /// Layout width: the full width for plain charts; with a key it is width - 300 while the
        /// chart is drawn, then 300 while the key is laid out.
        /// </summary>
        private int _imageWidth;
        private int _imageHeight;

        private Color _backgroundColour;

        private Font _font;

        /// <summary>
        /// Dash pattern for dashed envelopes: 5 on, 5 off, in multiples of the pen width (1 for
        /// dashed pens, so 5 pixels).
        /// </summary>
        private float[] _dashValues = { 5, 5 };

        public EnvelopeBitmapGenerator(IViewModelFactory viewModelFactory)
        {
            this._viewModelFactory = viewModelFactory;
        }

        /// <summary>
        /// A null envelopeVisibility, or an index missing from it, means the envelope is drawn;
        /// refTypeIcon may be null, in which case no icon is placed.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProject(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility)
        {
            this._imageWidth = width;
            this._imageHeight = height;
            this._backgroundColour = backgroundColour;
            this._font = envelopeFont;

            EnvelopeCollectionViewModel envelopeCollection = this.ViewModelFactory.GetEnvelopesForCurrentProject(userId);

            Bitmap bitmap;

            // Hatched envelopes alone do not count. A collection holding only hatched envelopes
            // yields a new bitmap without the background colour.
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                bitmap = GetEnvelopeImage(envelopeCollection, refTypeIcon, showOpCondsPoint, envelopeVisibility);
            }
            else
            {
                bitmap = new Bitmap(width, height);
            }

            return bitmap;
        }

        /// <summary>
        /// Passes no icon, no operating-point cross and null visibility to GetEnvelopeImage, so
        /// every envelope in the datasheet collection is drawn.
        /// </summary>
        public Bitmap GetDataSheetEnvelopeImageForCurrentProject(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, StandardCondition cond)
        {
            this._imageWidth = width;
            this._imageHeight = height;
            this._backgroundColour = backgroundColour;
            this._font = envelopeFont;

            EnvelopeCollectionViewModel envelopeCollection = this.ViewModelFactory.GetDataSheetEnvelopesForCurrentProject(userId, cond);

            Bitmap bitmap;

            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                bitmap = GetEnvelopeImage(envelopeCollection, null, false, null);
            }
            else
            {
                bitmap = new Bitmap(width, height);
            }

            return bitmap;
        }

        /// <summary>
        /// Linear map from (evap, cond) to pixels; Y grows downwards, so larger cond gives smaller
        /// Y. Example with _plot Left 60, Right 540, Top 30, Bottom 370 and ranges x -40..20, y
        /// 0..70: evap -10 gives X = 60 + 30*480/60 = 300, and cond 35 gives Y = 370 - 8 - (8 +
        /// 170) = 184. At cond = _yStart, Y lands 16 pixels above the drawn x axis because the top
        /// margin is subtracted twice.
        /// </summary>
        private Point scale(double evap, double cond)
        {
            return new Point
            {
                X = this._plot.Left + (int)Math.Round((evap - this._xStart) * (this._plot.Right - this._plot.Left) / (this._xEnd - this._xStart)),
                Y = this._plot.Bottom - _topMargin - (_topMargin + (int)Math.Round((cond - this._yStart) * (this._plot.Bottom - this._plot.Top) / (this._yEnd - this._yStart)))
            };
        }

        private Point scale(PointF pt)
        {
            return scale(pt.X, pt.Y);
        }

        /// <summary>
        /// Paints the background, sets the axis ranges, then draws axes, envelopes and the optional
        /// cross onto one Graphics. The Graphics is disposed here; the caller owns the returned
        /// bitmap.
        /// </summary>
        private Bitmap GetEnvelopeImage(EnvelopeCollectionViewModel envelopeCollection, Bitmap refTypeIcon, bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility)
        {
            Bitmap bitmap = new Bitmap(this._imageWidth, this._imageHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush brush = new SolidBrush(this._backgroundColour);
            graphics.FillRectangle(brush, 0, 0, _imageWidth, _imageHeight);
            brush.Dispose();
             
            // These must be assigned before DrawAxes, which calls scale while laying out ticks and
            // limit lines.
            this._xStart = envelopeCollection.XStart;
            this._xEnd = envelopeCollection.XEnd;
            this._yStart = envelopeCollection.YStart;
            this._yEnd = envelopeCollection.YEnd;

            DrawAxes(ref graphics, envelopeCollection, refTypeIcon);

            DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

            // The cross appears only when the model reports the conditions inside an envelope and
            // the caller asked for it.
            if (envelopeCollection.ConditionsInsideEnvelope && showOpCondsPoint)
            {
                PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
            }

            graphics.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Sets _plot and draws the white plot background, the optional icon, grid, ticks, labels,
        /// axis titles, both axis lines and the optional red limit lines.
        /// </summary>
        protected void DrawAxes(ref Graphics graphics, EnvelopeCollectionViewModel model, Bitmap refTypeIcon)
        {
            // Pressure (bar) and ambient charts inset the plot by 40 pixels instead of 25 on both
            // left and right. Example: width 600, height 400, offset 25 gives Inflate(-60, -30),
            // so _plot is X 60, Y 30, 480 by 340.
            int secondaryAxisOffset = model.CondIsBar || model.CondIsAmb ? 40 : 25;
            _plot = new Rectangle(0, 0, this._imageWidth, this._imageHeight);
            _plot.Inflate(-_leftMargin - secondaryAxisOffset, -_bottomMargin);
            // Roughly half the font height, subtracted from a line's Y so labels sit vertically
            // centred on their grid line.
            int yLabOffset = (int)(this._font.GetHeight() / 1.9);

            graphics.FillRectangle(Brushes.White, this._leftMargin, this._topMargin, this._imageWidth - _rightMargin - 15, this._imageHeight - this._topMargin - _bottomMargin);

            if (refTypeIcon != null)
                graphics.DrawImage(refTypeIcon, _plot.Left + 1, _plot.Bottom + 5, refTypeIcon.Width, refTypeIcon.Height);

            //Draw axis values and grid
            for (int i = 0; i < model.XAxis.Length; i++)
            {
                // Only X is used here; the 0 passed as cond does not matter.
                Point pt = scale(model.XAxis[i], 0);

                // With a secondary axis, the last x grid line is drawn black and serves as the
                // right-hand axis line.
                if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis && i == model.XAxis.Length - 1)
                {
                    graphics.DrawLine(Pens.Black, pt.X, this._topMargin, pt.X, this._plot.Bottom);
                }
                else
                {
                    graphics.DrawLine(Pens.LightGray, pt.X, this._topMargin, pt.X, this._plot.Bottom);
                }

                graphics.DrawLine(Pens.Black, pt.X, this._plot.Bottom, pt.X, this._plot.Bottom + 3);

                int stringWidth = (int)(graphics.MeasureString(model.XAxis[i].ToString(), this._font).Width / 2);

                graphics.DrawString(model.XAxis[i].ToString(), this._font, Brushes.Black, pt.X - stringWidth, this._plot.Bottom + 5);
            }

            int yVal = 0;

            for (int i = 0; i < model.YAxis.Length; i++)
            {
                yVal = scale(0, model.YAxis[i]).Y;

                // Values below _yEnd get a grid line, tick and label; a value at or above _yEnd
                // instead marks the row where the y axis title is written.
                if (model.YAxis[i] < this._yEnd)
                {
                    // With a secondary axis, the grid line stops at the right axis; otherwise it
                    // runs to the right margin.
                    if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis)
                    {
                        graphics.DrawLine(Pens.LightGray, this._plot.Left, yVal, _plot.Right - 1, yVal);

                        // Right-hand ticks and labels exist only for indices that SecondaryYAxis
                        // covers, so it may be shorter than YAxis.
                        if (i < model.SecondaryYAxis.Length)
                            graphics.DrawLine(Pens.Black, this._plot.Right, yVal, this._plot.Right + 3, yVal);
                    }
                    else
                        graphics.DrawLine(Pens.LightGray, this._plot.Left, yVal, this._imageWidth - _rightMargin, yVal);

                    graphics.DrawLine(Pens.Black, _plot.Left - 3, yVal, this._plot.Left, yVal);

                    int w = (int)graphics.MeasureString(model.YAxis[i].ToString(), this._font).Width;
                    graphics.DrawString(model.YAxis[i].ToString(), this._font, Brushes.Black, _plot.Left - (w + 5), yVal - yLabOffset);

                    if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis && i < model.SecondaryYAxis.Length)
                        graphics.DrawString(model.SecondaryYAxis[i].ToRoundedString(1, model.DecimalSeparator), this._font, Brushes.Black, this._plot.Right + 5, yVal - yLabOffset);
                }
                else
                {
                    // The title depends on the condensing quantity. The secondary tc title is
                    // added only for bar charts showing the secondary axis.
                    if (model.CondIsBar)
                    {
                        int w = (int)graphics.MeasureString("p2 abs (bar)", this._font).Width;
                        graphics.DrawString("p2 abs (bar)", this._font, Brushes.Black, _plot.Left - w, yVal - yLabOffset);

                        if (model.ShowSecondaryAxis)
                            graphics.DrawString("tc (°C)", this._font, Brushes.Black, this._plot.Right + 5, yVal - yLabOffset);
                    }
                    else if (model.CondIsAmb)
                    {
                        int w = (int)graphics.MeasureString("Amb (°C)", this._font).Width;
                        graphics.DrawString("Amb (°C)", this._font, Brushes.Black, _plot.Left - w, yVal - yLabOffset);
                    }
                    else
                    {
                        int stringWidth = (int)graphics.MeasureString("tc (°C)", this._font).Width;
                        graphics.DrawString("tc (°C)", this._font, Brushes.Black, _plot.Left - (stringWidth + 5), yVal - yLabOffset);
                    }
                }
            }

            //x label
            graphics.DrawString("to (°C)", this._font, Brushes.Black, this._imageWidth - graphics.MeasureString("to (°C)", this._font).Width, this._plot.Bottom + 5);

            //Draw axis lines
            graphics.DrawLine(Pens.Black, this._leftMargin + secondaryAxisOffset, this._plot.Bottom, this._imageWidth - _rightMargin, this._plot.Bottom);
            graphics.DrawLine(Pens.Black, this._plot.Left, this._topMargin, this._plot.Left, this._imageHeight - _bottomMargin);

            //Draw condition lines
            if (model.HasMaxPressureLine)
            {
                // Horizontal red line at the maximum pressure value. Its ends are overridden to
                // run from the plot's left edge to the right margin, past the plot area.
                Point start = scale(this._xStart, model.MaxPressureLineValue);
                Point end = scale(this._xEnd, model.MaxPressureLineValue);
                start.X = this._plot.Left;
                end.X = this._imageWidth - this._rightMargin;
                graphics.DrawLine(Pens.Red, start, end);
            }

            if (model.HasMaxPowerLine)
            {
                // Vertical red line at the maximum power value, stretched from the top margin down
                // to the x axis.
                Point start = scale(model.MaxPowerLineValue, this._yStart);
                Point end = scale(model.MaxPowerLineValue, this._yEnd);
                start.Y = _topMargin;
                end.Y = _imageHeight - this._bottomMargin;
                graphics.DrawLine(Pens.Red, start, end);
            }
        }

        /// <summary>
        /// Draws hatched, then dashed, then solid envelopes, so later groups paint over earlier
        /// ones. Each group uses the same visibility test: skipped only when the dictionary exists
        /// and maps the index to false.
        /// </summary>
        protected void DrawEnvelopes(ref Graphics graphics, EnvelopeCollectionViewModel envelopeCollection, Dictionary<int, bool> envelopeVisibility)
        {
            foreach (EnvelopeViewModel envelope in envelopeCollection.HatchedEnvelopes)
            {
                if (envelopeVisibility == null || !(envelopeVisibility.ContainsKey(envelope.EnvelopeIndex)) || envelopeVisibility[envelope.EnvelopeIndex])
                    DrawEnvelope(ref graphics, envelope);
            }

            foreach (EnvelopeViewModel envelope in envelopeCollection.DashedEnvelopes)
            {
                if (envelopeVisibility == null || !(envelopeVisibility.ContainsKey(envelope.EnvelopeIndex)) || envelopeVisibility[envelope.EnvelopeIndex])
                    DrawEnvelope(ref graphics, envelope);
            }

            foreach (EnvelopeViewModel envelope in envelopeCollection.Envelopes)
            {
                if (envelopeVisibility == null || !(envelopeVisibility.ContainsKey(envelope.EnvelopeIndex)) || envelopeVisibility[envelope.EnvelopeIndex])
                    DrawEnvelope(ref graphics, envelope);
            }
        }

        /// <summary>
        /// Draws one envelope: an optional hatched fill, the EnvMin curve, then either a closing
        /// chord or the EnvMax curve joined at both ends. Pens are 2 pixels wide, or 1 pixel and
        /// dashed.
        /// </summary>
        protected void DrawEnvelope(ref Graphics graphics, EnvelopeViewModel envelope)
        {
            Pen mainPen = new Pen(envelope.MainColour, envelope.DrawDashed ? 1 : 2);
            Pen topBottomPen = new Pen(envelope.ColourForTopAndBottomLines, envelope.DrawDashed ? 1 : 2);
            Pen evapPen = new Pen(envelope.EvapColour, envelope.DrawDashed ? 1 : 2);

            if (envelope.DrawDashed)
            {
                mainPen.DashPattern = this._dashValues;
                topBottomPen.DashPattern = this._dashValues;
                evapPen.DashPattern = this._dashValues;
            }

            if (envelope.FillHatched)
            {
                // The fill polygon is EnvMin in order followed by EnvMax reversed, so the outline
                // runs out along one curve and back along the other. With IgnoreEnvMax only the
                // EnvMin points form the polygon.
                List<Point> points = new List<Point>();

                foreach (PointF pt in envelope.EnvMin)
                {
                    points.Add(scale(pt));
                }

                if (!(envelope.IgnoreEnvMax))
                {
                    List<PointF> lst = new List<PointF>();
                    lst.AddRange(envelope.EnvMax);
                    lst.Reverse();
                    foreach (PointF pt in lst)
                    {
                        points.Add(scale(pt));
                    }
                }

                // The transparent background colour leaves the grid visible between the hatch
                // lines.
                HatchBrush hatchBrush = new HatchBrush(HatchStyle.ForwardDiagonal, envelope.MainColour, Color.Transparent);
                graphics.FillPolygon(hatchBrush, points.ToArray());
                hatchBrush.Dispose();
            }

            //Min Envelope
            PointF firstMinPoint = envelope.EnvMin.First();
            // EnvMin must hold at least one point, since First throws on an empty sequence. The
            // first loop pass draws a zero-length segment because previous and next are both the
            // first point.
            Point previousMinPoint = scale(firstMinPoint);

            foreach (PointF pt in envelope.EnvMin)
            {
                Point nextMinPoint = scale(pt);

                graphics.DrawLine(mainPen, previousMinPoint, nextMinPoint);

                previousMinPoint = nextMinPoint;
            }

            // Without a max curve, the shape is closed by a straight line from the last EnvMin
            // point back to the first.
            if (envelope.IgnoreEnvMax)
            {
                Point lastMinStartPoint = scale(envelope.EnvMin.First());
                Point lastMinEndPoint = scale(envelope.EnvMin.Last());
                graphics.DrawLine(mainPen, lastMinStartPoint, lastMinEndPoint);
            }
            else
            {
                //Max Envelope
                PointF firstMaxPoint = envelope.EnvMax.First();
                // The max curve uses the evap colour; like EnvMin, EnvMax must not be empty.
                Point previousMaxPoint = scale(firstMaxPoint);

                foreach (PointF pt in envelope.EnvMax)
                {
                    Point nextMaxPoint = scale(pt);

                    graphics.DrawLine(evapPen, previousMaxPoint, nextMaxPoint);

                    previousMaxPoint = nextMaxPoint;
                }

                // Joins the first points and the last points of the two curves with the top/bottom
                // colour, closing the outline.
                Point scaledFirstMinPoint = scale(envelope.EnvMin.First());
                Point scaledFirstMaxPoint = scale(envelope.EnvMax.First());
                graphics.DrawLine(topBottomPen, scaledFirstMinPoint, scaledFirstMaxPoint);

                Point lastMINPoint = scale(envelope.EnvMin.Last());
                Point lastMaxPoint = scale(envelope.EnvMax.Last());

                graphics.DrawLine(topBottomPen, lastMINPoint, lastMaxPoint);
            }

            mainPen.Dispose();
            topBottomPen.Dispose();
            evapPen.Dispose();
        }

        /// <summary>
        /// Red X, 10 by 10 pixels, centred on the scaled operating point.
        /// </summary>
        protected void PlotOpCondsPoint(ref Graphics graphics, Point opCondsPoint)
        {
            Pen pen = new Pen(Color.Red, 2);

            graphics.DrawLine(pen, opCondsPoint.X - 5, opCondsPoint.Y - 5, opCondsPoint.X + 5, opCondsPoint.Y + 5);
            graphics.DrawLine(pen, opCondsPoint.X - 5, opCondsPoint.Y + 5, opCondsPoint.X + 5, opCondsPoint.Y - 5);

            pen.Dispose();
        }

        /// <summary>
        /// Renders chart and legend side by side on a width by height bitmap. This is the only
        /// method that sets _languageTranslator and _language, which the key-item methods need.
        /// Unlike the other entry points, it paints the background colour even when there are no
        /// envelopes.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProjectWithKey(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint,
                                                               Dictionary<int, bool> envelopeVisibility, EnvelopeKeyViewModel envelopeKey, bool isForVS, string freqRange,
                                                               ILanguageProvider languageTranslator, string language)
        {
            this._font = envelopeFont;
            this._imageHeight = height;
            this._languageTranslator = languageTranslator;
            this._language = language;

            Bitmap bitmap = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush brush = new SolidBrush(backgroundColour);
            graphics.FillRectangle(brush, 0, 0, width, height);
            brush.Dispose();

            EnvelopeCollectionViewModel envelopeCollection = this.ViewModelFactory.GetEnvelopesForCurrentProject(userId);

            // The chart is drawn only when there are solid or dashed envelopes, but the key below
            // is drawn in every case.
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                // Narrowing _imageWidth makes DrawAxes lay the chart out in the left part, leaving
                // a 300-pixel strip for the key.
                this._imageWidth = width - 300;

                this._xStart = envelopeCollection.XStart;
                this._xEnd = envelopeCollection.XEnd;
                this._yStart = envelopeCollection.YStart;
                this._yEnd = envelopeCollection.YEnd;

                DrawAxes(ref graphics, envelopeCollection, refTypeIcon);

                DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

                if (envelopeCollection.ConditionsInsideEnvelope && showOpCondsPoint)
                {
                    PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
                }
            }

            // The key text is measured against this width, so labels wrap at 300 - 50 = 250
            // pixels.
            this._imageWidth = 300;
            int xKeyPos = width - 300;

            GetEnvelopeKeyImage(ref graphics, xKeyPos, refTypeIcon, envelopeKey, envelopeVisibility, isForVS, freqRange);

            graphics.Dispose();
            brush.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Writes the compressor name as a title, then one row per visible envelope key and
        /// conditional rows for max evaporating temperature, pressure limit, power line, operating
        /// point, frequency range and the icon. Each row pushes keyCursor down.
        /// </summary>
        private void GetEnvelopeKeyImage(ref Graphics graphics, int xStart, Bitmap refTypeIcon, EnvelopeKeyViewModel envelopeKey, Dictionary<int, bool> visibleEnvelopes, bool isForVS, string freqRange)
        {
            this._lineHeight = graphics.MeasureString("TEXT", this._font).Height; //Ensure line start is aligned with end of text

            int keyCursor = 10;

            // The title box is two lines of 1.8 times the enlarged font size. Example: font size 8
            // gives 12 * 1.8 * 2 = 43.2, so the cursor moves from 10 to 53.
            graphics.DrawString(envelopeKey.CompressorName, new Font(this._font.FontFamily, this._font.Size + 4), Brushes.Black, new RectangleF(xStart + 10, keyCursor, 300, (int)((this._font.Size + 4) * 1.8 * 2)));
            keyCursor += (int)((this._font.Size + 4) * 1.8 * 2);

            bool envelopeKeyItemDisplayed = false;

            foreach (EnvelopeKeyItemViewModel keyItem in envelopeKey.EnvelopeKeys)
            {
                // Same visibility rule as DrawEnvelopes, so a key row and its envelope are shown
                // or hidden together.
                if (visibleEnvelopes == null || !(visibleEnvelopes.ContainsKey(keyItem.EnvelopeIndex)) || visibleEnvelopes[keyItem.EnvelopeIndex])
                {
                    if (keyItem.IsCrossHatched)
                    {
                        GenerateEnvelopeKeyHatchedItem(ref graphics, ref keyCursor, keyItem.KeyName, keyItem.KeyColour, xStart);
                    }
                    else
                    {
                        GenerateEnvelopeKeyItem(ref graphics, ref keyCursor, keyItem.KeyName, keyItem.KeyColour, xStart);
                    }

                    envelopeKeyItemDisplayed = true;
                }
            }

            // The blue max evaporating temperature row is added only when at least one envelope
            // row was shown.
            if (envelopeKeyItemDisplayed)
            {
                GenerateEnvelopeKeyItem(ref graphics, ref keyCursor, "[key.MaxEvapTemp]", Color.Blue, xStart);
            }

            // The red pressure-limit row is added only for condensing units.
            if (envelopeKey.ProductClass == ProductClass.CondUnit)
            {
                GenerateNarrowEnvelopeKeyItem(ref graphics, ref keyCursor, "[key.MaxPressureLimit]", Color.Red, xStart);
            }

            if (envelopeKey.HasMaxPowerLine)
            {
                GenerateVerticalEnvelopeKeyItem(ref graphics, ref keyCursor, envelopeKey.MaxPowerLineKey, Color.Black, xStart);
            }

            if (envelopeKey.ConditionsInsideEnvelope)
            {
                GenerateEnvelopeKeyCrossItem(ref graphics, ref keyCursor, envelopeKey, xStart);
            }

            if (envelopeKey.IsEnvForVS && isForVS)
            {
                GenerateFrequencyRangeKeyItem(ref graphics, ref keyCursor, freqRange, xStart);
            }

            // The icon is drawn 30 by 18 with its centre at half a line height, beside a
            // translated DewPoint label.
            if (refTypeIcon != null)
            {
                graphics.DrawImage(refTypeIcon, xStart + 5, keyCursor + (int)(_lineHeight / 2) - (9), 30, 18);
                string s = this._languageTranslator.GetTranslatedWord(_language, "DewPoint");
                SizeF strSize = graphics.MeasureString(s, this._font, this._imageWidth - 50);
                graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));
            }
        }

        /// <summary>
        /// A 20 by 5 solid swatch is centred on the first text line, with the translated label
        /// starting 40 pixels into the key strip. The cursor then advances by 1.5 times the wrapped
        /// label height.
        /// </summary>
        private void GenerateEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);

            string s = this._languageTranslator.GetTranslatedText(this._language, keyName);

            SizeF strSize = graphics.MeasureString(s, this._font, this._imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)(_lineHeight / 2 - 2.5), 20, 5);
            graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            // Example: a 13-pixel label height advances the cursor by (int)19.5 = 19.
            keyCursor = keyCursor + (int)(strSize.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// A 20 by 16 hatched box with a 2-pixel outline, matching envelopes drawn with a hatched
        /// fill.
        /// </summary>
        private void GenerateEnvelopeKeyHatchedItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            HatchBrush brush = new HatchBrush(HatchStyle.ForwardDiagonal, keyColour, Color.White);
            Pen pen = new Pen(keyColour, 2);
            string s = this._languageTranslator.GetTranslatedText(this._language, keyName);
            SizeF strSize = graphics.MeasureString(s, this._font, this._imageWidth - 50);
            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)(_lineHeight / 2 - 9), 20, 16);
            graphics.DrawRectangle(pen, xStart + 10, keyCursor + (int)(_lineHeight / 2 - 9), 20, 16);
            graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            keyCursor = keyCursor + (int)(strSize.Height * 1.5);

            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// A 2-pixel horizontal bar, matching the thin red pressure-limit line on the chart.
        /// </summary>
        private void GenerateNarrowEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);
            string s = this._languageTranslator.GetTranslatedText(this._language, keyName);
            SizeF strSize = graphics.MeasureString(s, this._font, this._imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)(_lineHeight / 2 - 1), 20, 2);
            graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            keyCursor = keyCursor + (int)(strSize.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// A 2-pixel vertical bar one line high, centred 20 pixels in, matching the vertical
        /// max-power line.
        /// </summary>
        private void GenerateVerticalEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);
            string s = this._languageTranslator.GetTranslatedText(this._language, keyName);
            SizeF strSize = graphics.MeasureString(s, _font, this._imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 19, keyCursor, 2, (int)(_lineHeight));
            graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            keyCursor = keyCursor + (int)(strSize.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// Builds a label such as "[key.EvaporatingTemp] / [key.CondensingTemp]   -10.0 / 45.0 °C"
        /// and passes it to GetTranslatedText, then draws a red cross matching PlotOpCondsPoint. In
        /// the transcritical case the pressure label is used instead, giving e.g. "-10.0 °C / 90.0
        /// bar".
        /// </summary>
        private void GenerateEnvelopeKeyCrossItem(ref Graphics graphics, ref int keyCursor, EnvelopeKeyViewModel envelopeKey, int xStart)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[key.EvaporatingTemp] / ");

            if (envelopeKey.IsTranscrit)
                sb.Append("[key.DischargePressure]   ");
            else if (envelopeKey.IsUnitEnv)
                sb.Append("[key.AmbientTemp]   ");
            else
                sb.Append("[key.CondensingTemp]   ");

            // N1 formatting follows the current culture, so the decimal separator can differ from
            // the one the chart axes use.
            sb.Append(envelopeKey.Evap.ToString("N1"));

            if (envelopeKey.IsTranscrit) sb.Append(" °C");

            sb.Append(" / ");
            sb.Append(envelopeKey.Cond.ToString("N1"));

            if (envelopeKey.IsTranscrit) sb.Append(" bar");
            else sb.Append(" °C");

            string s = this._languageTranslator.GetTranslatedText(this._language, sb.ToString());
            SizeF strSize = graphics.MeasureString(s, this._font, this._imageWidth - 50);
            Pen pen = new Pen(Color.Red, 2);

            graphics.DrawLine(pen, xStart + 15, keyCursor + _lineHeight / 2 - 5, xStart + 25, keyCursor + _lineHeight / 2 + 5);
            graphics.DrawLine(pen, xStart + 15, keyCursor + _lineHeight / 2 + 5, xStart + 25, keyCursor + _lineHeight / 2 - 5);

            graphics.DrawString(s, this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            pen.Dispose();

            keyCursor = keyCursor + (int)(strSize.Height * 1.5);
        }

        /// <summary>
        /// Only the label token is passed to the translator; the range and " Hz" are appended as
        /// given.
        /// </summary>
        private void GenerateFrequencyRangeKeyItem(ref Graphics graphics, ref int keyCursor, string range, int xStart)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this._languageTranslator.GetTranslatedText(this._language, "[key.FrequencyRange] "));
            sb.Append(range);
            sb.Append(" Hz");

            SizeF strSize = graphics.MeasureString(sb.ToString(), this._font, this._imageWidth - 50);
            graphics.DrawString(sb.ToString(), this._font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, strSize.Width, strSize.Height));

            keyCursor = keyCursor + (int)(strSize.Height * 1.5);
        }
    }
}
