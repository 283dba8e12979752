/*
 * Draws operating-envelope charts into GDI+ bitmaps, with evaporating temperature across and the
 * condensing value up, using a view model fetched for a user. Each public method first copies its
 * size, colour and font into instance fields. It then sets the axis ranges and lets DrawAxes
 * compute the plot rectangle that scale relies on. After that it draws the envelopes and, when
 * asked, a red cross at the operating point. The keyed variant splits the bitmap into a chart area
 * and a 300-pixel legend on the right, translating legend text through a language provider. All
 * drawing helpers read these shared fields, so the ranges and _plot must be set before any point
 * is scaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;


namespace SelectBusiness.Concrete
{
    public class EnvelopeBitmapGenerator : IEnvelopeBitmapGenerator
    {
        /// <summary>
        /// Keeps the factory that every public method uses to load the envelope view model; margins
        /// and the dash pattern come from field initializers, not from here.
        /// </summary>
        public EnvelopeBitmapGenerator(IViewModelFactory viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        #region IEnvelopeBitmapGenerator
        /// <summary>
        /// Returns a chart of width by height pixels. A null envelopeVisibility shows every
        /// envelope, and a null refTypeIcon skips the icon.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProject(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility)
        {
            _imageWidth = width;
            _imageHeight = height;
            _backgroundColour = backgroundColour;
            _font = envelopeFont;

            //Get the view model
            EnvelopeCollectionViewModel envelopeCollection = ViewModelFactory.GetEnvelopesForCurrentProject(userId);

            //Create the image
            Bitmap image;
            // Only solid and dashed envelopes are counted here, so a collection holding only
            // hatched envelopes yields the blank bitmap.
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                image = GetEnvelopeImage(envelopeCollection, refTypeIcon, showOpCondsPoint, envelopeVisibility);
            }
            else
            {
                // The blank bitmap is never filled, so backgroundColour is not applied to it.
                image = new Bitmap(width, height);
            }
            return image;
        }

        /// <summary>
        /// Follows the same flow as the project chart, but the envelopes are chosen for the given
        /// standard condition. There is no icon, no operating-point cross and no visibility map, so
        /// every envelope is drawn.
        /// </summary>
        public Bitmap GetDataSheetEnvelopeImageForCurrentProject(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, StandardCondition cond)
        {
            _imageWidth = width;
            _imageHeight = height;
            _backgroundColour = backgroundColour;
            _font = envelopeFont;

            //Get the view model
            EnvelopeCollectionViewModel envelopeCollection = ViewModelFactory.GetDataSheetEnvelopesForCurrentProject(userId, cond);

            //Create the image
            Bitmap image;
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                image = GetEnvelopeImage(envelopeCollection, null, false, null);
            }
            else
            {
                image = new Bitmap(width, height);
            }
            return image;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps an evaporating/condensing pair to pixels inside _plot. X grows linearly from
        /// _plot.Left; Y is flipped so larger values sit higher, with _topMargin subtracted twice
        /// from _plot.Bottom. Example: a 600x400 image with a 60-pixel left margin gives _plot
        /// 60..540 across and 30..370 down. With an x range of -40..20, evap -10 gives 60 +
        /// round(30*480/60) = 300. With a y range of 0..70, cond 35 gives 370 - 8 - (8 + 170) =
        /// 184. DrawAxes must have set _plot first, and each range must have a non-zero width.
        /// </summary>
        private Point scale(double evap, double cond)
        {
            return new Point()
            {
                X = _plot.Left + (int)Math.Round((evap - _xStart) * (_plot.Right - _plot.Left) / (_xEnd - _xStart), 0),
                Y = _plot.Bottom - _topMargin - (_topMargin + (int)Math.Round((cond - _yStart) * (_plot.Bottom - _plot.Top) / (_yEnd - _yStart), 0))
            };
        }

        /// <summary>
        /// Treats PointF.X as evaporating and PointF.Y as condensing, matching the envelope point
        /// lists.
        /// </summary>
        private Point scale(PointF pt)
        {
            return scale(pt.X, pt.Y);
        }

        /// <summary>
        /// Order matters: background first, then axis ranges copied into fields, then DrawAxes,
        /// which sets _plot. Envelopes go on top of the grid, and the cross comes last so it stays
        /// visible.
        /// </summary>
        private Bitmap GetEnvelopeImage(EnvelopeCollectionViewModel envelopeCollection, Bitmap refTypeIcon, bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility)
        {
            Bitmap image = new Bitmap(_imageWidth, _imageHeight);
            Graphics graphics = Graphics.FromImage(image);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush backColour = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(backColour, 0, 0, _imageWidth, _imageHeight);
            backColour.Dispose();

            _xStart = envelopeCollection.XStart;
            _xEnd = envelopeCollection.XEnd;
            _yStart = envelopeCollection.YStart;
            _yEnd = envelopeCollection.YEnd;

            DrawAxes(ref graphics, envelopeCollection, refTypeIcon);

            DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

            // The non-short-circuit & on two bools gives the same result as &&: the cross needs
            // both the point inside the envelope and the caller's flag.
            if (envelopeCollection.ConditionsInsideEnvelope & showOpCondsPoint)
            {
                PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
            }

            // Only the Graphics is released; the bitmap itself is returned to the caller.
            graphics.Dispose();

            return image;
        }

        /// <summary>
        /// Computes _plot, then draws the white plot background, grid, ticks, labels, axis titles,
        /// axis lines and the optional red limit lines. Bar and ambient axes get 40 extra pixels of
        /// left margin instead of 25, because their titles are wider. Inflate shrinks both sides,
        /// so the right edge is inset by the same margin, leaving room for a secondary axis. The
        /// top and bottom are both inset by _bottomMargin.
        /// </summary>
        protected void DrawAxes(ref Graphics graphics, EnvelopeCollectionViewModel model, Bitmap refTypeIcon)
        {
            int leftMargin = model.CondIsBar || model.CondIsAmb ? _leftMargin + 40 : _leftMargin + 25;
            _plot = new Rectangle(0, 0, _imageWidth, _imageHeight);
            _plot.Inflate(-leftMargin, -_bottomMargin);
            // Dividing the line height by 1.9 gives slightly under half, which is used to centre
            // labels vertically on their grid lines.
            int fontHalfHeight = (int)(_font.GetHeight() / 1.9);

            // Clear the axes area.
            graphics.FillRectangle(Brushes.White, _leftMargin, _topMargin, _imageWidth - _rightMargin - 15, _imageHeight - _topMargin - _bottomMargin);

            //Draw refrigerant icon
            if (refTypeIcon != null)
            {
                // The icon sits just below the X axis at its left end, drawn at its own size.
                graphics.DrawImage(refTypeIcon, _plot.Left + 1, _plot.Bottom + 5, (int)refTypeIcon.Width, (int)refTypeIcon.Height);
            }


            //X axis
            for (int i = 0; i < model.XAxis.Length; i++)
            {
                // Only X is used from this point; each tick value becomes a vertical grid line
                // across the plot.
                Point xPointBottom = scale(model.XAxis[i], 0);
                // With a secondary axis shown, the last X tick is drawn black so it acts as the
                // right-hand axis line.
                if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis && i == model.XAxis.Length - 1)
                {
                    graphics.DrawLine(Pens.Black, xPointBottom.X, _topMargin, xPointBottom.X, _plot.Bottom); //Vertical line for secondary axis
                }
                else
                {
                    graphics.DrawLine(Pens.LightGray, xPointBottom.X, _topMargin, xPointBottom.X, _plot.Bottom); //Vertical line
                }
                graphics.DrawLine(Pens.Black, xPointBottom.X, _plot.Bottom, xPointBottom.X, _plot.Bottom + 3); //Mark on axis

                // Half the label width centres the text under its tick.
                int textOffset = (int)(graphics.MeasureString(model.XAxis[i].ToString(), _font).Width / 2);
                graphics.DrawString(model.XAxis[i].ToString(), _font, Brushes.Black, xPointBottom.X - textOffset, _plot.Bottom + 5);
            }

            //Y axis
            for (int j = 0; j < model.YAxis.Length; j++)
            {
                // Only Y is used from this point.
                Point yPoint = scale(0, model.YAxis[j]);
                // Ticks below the top of the range get grid lines and labels; a tick at or above
                // _yEnd is used as the row for the axis title instead.
                if (model.YAxis[j] < _yEnd)
                {
                    if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis)
                    {
                        // The grid line stops one pixel short of _plot.Right, where the right-hand
                        // axis line is drawn.
                        graphics.DrawLine(Pens.LightGray, _plot.Left, yPoint.Y, _plot.Right - 1, yPoint.Y);
                        // Secondary labels pair with primary ticks by index, so ticks beyond the
                        // secondary array's length get no right-hand mark or label.
                        if (j < model.SecondaryYAxis.Length)
                        {
                            graphics.DrawLine(Pens.Black, _plot.Right, yPoint.Y, _plot.Right + 3, yPoint.Y);  //Mark on right axis
                        }
                    }
                    else
                    {
                        graphics.DrawLine(Pens.LightGray, _plot.Left, yPoint.Y, _imageWidth - _rightMargin, yPoint.Y); //Horizontal line
                    }
                    graphics.DrawLine(Pens.Black, _plot.Left - 3, yPoint.Y, _plot.Left, yPoint.Y);  //Mark on left axis

                    // Using the full label width right-aligns the number 5 pixels left of the
                    // axis.
                    int textOffset = (int)graphics.MeasureString(model.YAxis[j].ToString(), _font).Width;
                    graphics.DrawString(model.YAxis[j].ToString(), _font, Brushes.Black, _plot.Left - (textOffset + 5), yPoint.Y - fontHalfHeight);

                    if ((model.CondIsBar || model.CondIsAmb) && model.ShowSecondaryAxis && j < model.SecondaryYAxis.Length)
                    {
                        graphics.DrawString(model.SecondaryYAxis[j].ToRoundedString(1, model.DecimalSeparator), _font, Brushes.Black, _plot.Right + 5, yPoint.Y - fontHalfHeight);
                    }
                }
                else
                {
                    // Bar axes also title the secondary scale on the right when it is shown.
                    if (model.CondIsBar)
                    {
                        int textOffset = (int)graphics.MeasureString("p2 abs (bar)", _font).Width;
                        graphics.DrawString("p2 abs (bar)", _font, Brushes.Black, _plot.Left - textOffset, yPoint.Y - fontHalfHeight);
                        if (model.ShowSecondaryAxis)
                        {
                            graphics.DrawString("tc (°C)", _font, Brushes.Black, _plot.Right + 5, yPoint.Y - fontHalfHeight);
                        }
                    }
                    else if (model.CondIsAmb)
                    {
                        int textOffset = (int)graphics.MeasureString("Amb (°C)", _font).Width;
                        graphics.DrawString("Amb (°C)", _font, Brushes.Black, _plot.Left - textOffset, yPoint.Y - fontHalfHeight);
                    }
                    else
                    {
                        int textOffset = (int)graphics.MeasureString("tc (°C)", _font).Width;
                        graphics.DrawString("tc (°C)", _font, Brushes.Black, _plot.Left - (textOffset + 5), yPoint.Y - fontHalfHeight);
                    }
                }
            }

            // The X axis title is right-aligned to the image edge, on the same row as the tick
            // labels.
            graphics.DrawString("to (°C)", _font, Brushes.Black, _imageWidth - graphics.MeasureString("to (°C)", _font).Width, _plot.Bottom + 5);
            // Runs from the plot's left edge past _plot.Right out to the right margin.
            graphics.DrawLine(Pens.Black, leftMargin, _plot.Bottom, _imageWidth - _rightMargin, _plot.Bottom); //Min y axis
            graphics.DrawLine(Pens.Black, _plot.Left, _topMargin, _plot.Left, _imageHeight - _bottomMargin);  //Min X axis

            //Max Pressure line
            if (model.HasMaxPressureLine)
            {
                // Only the Y of the scaled points is kept; X is then forced to span from the
                // plot's left edge to the right margin.
                Point start = scale(_xStart, model.MaxPressureLineValue);
                Point end = scale(_xEnd, model.MaxPressureLineValue);
                start.X = _plot.Left;
                end.X = _imageWidth - _rightMargin;
                graphics.DrawLine(Pens.Red, start, end); //Max pressure line
            }

            //Max Power line
            if (model.HasMaxPowerLine)
            {
                // Only the X of the scaled points is kept; Y is forced to run from the top margin
                // down to the X axis.
                Point start = scale(model.MaxPowerLineValue, _yStart);
                Point end = scale(model.MaxPowerLineValue, _yEnd);
                start.Y = _topMargin;
                end.Y = _imageHeight - _bottomMargin;
                graphics.DrawLine(Pens.Red, start, end);
            }
        }

        /// <summary>
        /// Draws hatched envelopes first, then dashed, then solid, so each later group paints over
        /// the earlier ones. An envelope is skipped only when the map holds its index with false; a
        /// null map or a missing index shows it.
        /// </summary>
        protected void DrawEnvelopes(ref Graphics graphics, EnvelopeCollectionViewModel envelopeCollection, Dictionary<int, bool> envelopeVisibility)
        {
            foreach (EnvelopeViewModel envelope in envelopeCollection.HatchedEnvelopes)
            {
                if (envelopeVisibility == null || !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) || envelopeVisibility[envelope.EnvelopeIndex])
                {
                    DrawEnvelope(ref graphics, envelope);
                }
            }
            foreach (EnvelopeViewModel envelope in envelopeCollection.DashedEnvelopes)
            {
                if (envelopeVisibility == null || !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) || envelopeVisibility[envelope.EnvelopeIndex])
                {
                    DrawEnvelope(ref graphics, envelope);
                }
            }
            foreach (EnvelopeViewModel envelope in envelopeCollection.Envelopes)
            {
                if (envelopeVisibility == null || !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) || envelopeVisibility[envelope.EnvelopeIndex])
                {
                    DrawEnvelope(ref graphics, envelope);
                }
            }
        }

        /// <summary>
        /// Pens are 1 pixel wide for dashed envelopes and 2 otherwise. EnvMin must hold at least
        /// one point, and so must EnvMax unless IgnoreEnvMax is set, because First and Last throw
        /// on an empty sequence. The EnvMin polyline uses MainColour, the EnvMax polyline uses
        /// EvapColour, and the two end joins use ColourForTopAndBottomLines.
        /// </summary>
        protected void DrawEnvelope(ref Graphics graphics, EnvelopeViewModel envelope)
        {
            Pen mainPen = new Pen(envelope.MainColour, envelope.DrawDashed ? 1 : 2);
            Pen lineColourPen = new Pen(envelope.ColourForTopAndBottomLines, envelope.DrawDashed ? 1 : 2);
            Pen evapPen = new Pen(envelope.EvapColour, envelope.DrawDashed ? 1 : 2);
            if (envelope.DrawDashed)
            {
                // The 5/5 pattern is scaled by pen width, so 1-pixel pens give 5-pixel dashes and
                // gaps.
                mainPen.DashPattern = _dashValues;
                lineColourPen.DashPattern = _dashValues;
                evapPen.DashPattern = _dashValues;
            }

            //Fill
            if (envelope.FillHatched)
            {
                //Create a full envelope that can be filled, namely one going around
                //(maybe diamond shaped) at its limits.
                //    ->      ->
                //    ^       |
                //    |  =>   v
                //    <-      <-
                List<Point> fullEnvelope = new List<Point>();

                foreach (PointF pt in envelope.EnvMin)
                {
                    fullEnvelope.Add(scale(pt));
                }

                // Appending EnvMax in reverse walks back along the other edge, so the points form
                // one loop instead of a crossed shape. When EnvMax is ignored, FillPolygon closes
                // the EnvMin points by joining the last to the first.
                if (!envelope.IgnoreEnvMax)
                { //Add the envelope that should be backwards to make a fillable area.
                    List<PointF> envMax = new List<PointF>();
                    envMax.AddRange(envelope.EnvMax);
                    envMax.Reverse();
                    foreach (PointF pt in envMax)
                    {
                        fullEnvelope.Add(scale(pt));
                    }
                }

                // The transparent hatch background lets the grid show through the fill.
                HatchBrush hb = new HatchBrush(HatchStyle.ForwardDiagonal, envelope.MainColour, Color.Transparent);
                graphics.FillPolygon(hb, fullEnvelope.ToArray());
                hb.Dispose();
            }

            //Outlines
            PointF p = envelope.EnvMin.First();
            // Starting from the first point makes the first segment zero-length, so the loop needs
            // no special case for its start.
            Point pPrev = scale(p);
            foreach (PointF pAfter in envelope.EnvMin)
            {
                Point pNext = scale(pAfter);
                graphics.DrawLine(mainPen, pPrev, pNext);

                pPrev = pNext;
            }

            if (envelope.IgnoreEnvMax)
            { //Just use line from min to min for x max
                pPrev = scale(envelope.EnvMin.First());
                Point pNext = scale(envelope.EnvMin.Last());
                graphics.DrawLine(mainPen, pPrev, pNext);
            }
            else
            {
                p = envelope.EnvMax.First();
                pPrev = scale(p);
                foreach (PointF pAfter in envelope.EnvMax)
                {
                    Point pNext = scale(pAfter);
                    graphics.DrawLine(evapPen, pPrev, pNext);

                    pPrev = pNext;
                }

                // The two joins close the shape at each end: first point to first point, and last
                // to last.
                pPrev = scale(envelope.EnvMin.First());
                Point pNext2 = scale(envelope.EnvMax.First());
                graphics.DrawLine(lineColourPen, pPrev, pNext2);

                pPrev = scale(envelope.EnvMin.Last());
                pNext2 = scale(envelope.EnvMax.Last());
                graphics.DrawLine(lineColourPen, pPrev, pNext2);
            }

            mainPen.Dispose();
            lineColourPen.Dispose();
            evapPen.Dispose();
        }

        /// <summary>
        /// Draws a 10 by 10 pixel red X centred on the given point with a 2-pixel pen.
        /// </summary>
        protected void PlotOpCondsPoint(ref Graphics graphics, Point opCondsPoint)
        {
            Pen pen = new Pen(Color.Red, 2f);
            graphics.DrawLine(pen, opCondsPoint.X - 5, opCondsPoint.Y - 5, opCondsPoint.X + 5, opCondsPoint.Y + 5);
            graphics.DrawLine(pen, opCondsPoint.X - 5, opCondsPoint.Y + 5, opCondsPoint.X + 5, opCondsPoint.Y - 5);
            pen.Dispose();
        }

        #endregion Private Methods

        #region Image with Key
        /// <summary>
        /// Builds a chart plus legend in one bitmap, with the legend always in the rightmost 300
        /// pixels. For width 900, the chart uses 0..600 and the legend starts at x = 600. Unlike
        /// the other methods, the background is filled before the emptiness check, and the legend
        /// is drawn even when no envelopes exist.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProjectWithKey(Guid userId, int width, int height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility, EnvelopeKeyViewModel envelopeKey, bool isForVS, string freqRange, ILanguageProvider languageTranslator, string language)
        {
            _font = envelopeFont;
            _imageHeight = height;
            _languageTranslator = languageTranslator;
            _language = language;

            //Main drawing field
            Bitmap image = new Bitmap(width, height);

            Graphics graphics = Graphics.FromImage(image);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush backColour = new SolidBrush(backgroundColour);
            graphics.FillRectangle(backColour, 0, 0, width, height);
            backColour.Dispose();

            //Get the view model
            EnvelopeCollectionViewModel envelopeCollection = ViewModelFactory.GetEnvelopesForCurrentProject(userId);

            //Create the image
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                // DrawAxes and scale size the plot from _imageWidth, so narrowing it here keeps
                // the chart out of the legend strip.
                _imageWidth = width - 300;

                _xStart = envelopeCollection.XStart;
                _xEnd = envelopeCollection.XEnd;
                _yStart = envelopeCollection.YStart;
                _yEnd = envelopeCollection.YEnd;

                DrawAxes(ref graphics, envelopeCollection, refTypeIcon);

                DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

                if (envelopeCollection.ConditionsInsideEnvelope & showOpCondsPoint)
                {
                    PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
                }
            }

            // Legend helpers wrap text at _imageWidth - 50, so setting it to 300 gives a 250-pixel
            // text column.
            _imageWidth = 300;
            int xStart = width - 300;

            GetEnvelopeKeyImage(ref graphics, xStart, refTypeIcon, envelopeKey, envelopeVisibility, isForVS, freqRange);

            graphics.Dispose();

            //Dispose of regularly used brushes
            backColour.Dispose();

            return image;
        }

        /// <summary>
        /// Stacks legend rows downward from keyCursor, with each helper advancing it by 1.5 times
        /// its text height. Envelope rows follow the same visibility rule as the chart. The max
        /// evaporating temperature row appears once if any envelope row was drawn.
        /// </summary>
        private void GetEnvelopeKeyImage(ref Graphics graphics, int xStart, Bitmap refTypeIcon, EnvelopeKeyViewModel envelopeKey, Dictionary<int, bool> visibleEnvelopes, bool isForVS, string freqRange)
        {
            // Single-line height, used to centre each swatch against the first line of its label.
            _lineHeight = graphics.MeasureString("TEXT", _font).Height;
            int keyCursor = 10;

            //Draw the Heading
            graphics.DrawString(envelopeKey.CompressorName, new Font(_font.FontFamily, _font.Size + 4), Brushes.Black, new RectangleF(xStart + 10, keyCursor, 300, (int)((_font.Size + 4) * 1.8 * 2)));
            // Reserves about two heading lines. With a font size of 8, (8 + 4) * 1.8 * 2 = 43.2,
            // truncated to 43, so rows start at y = 53.
            keyCursor += (int)((_font.Size + 4) * 1.8 * 2);

            #region Key
            //Key lines
            bool hadVisibleEnvelope = false;
            foreach (EnvelopeKeyItemViewModel keyItem in envelopeKey.EnvelopeKeys)
            {
                if (visibleEnvelopes == null || !visibleEnvelopes.ContainsKey(keyItem.EnvelopeIndex) || visibleEnvelopes[keyItem.EnvelopeIndex])
                {
                    if (keyItem.IsCrossHatched)
                    {
                        GenerateEnvelopeKeyHatchedItem(ref graphics, ref keyCursor, keyItem.KeyName, keyItem.KeyColour, xStart);
                    }
                    else
                    {
                        GenerateEnvelopeKeyItem(ref graphics, ref keyCursor, keyItem.KeyName, keyItem.KeyColour, xStart);
                    }
                    hadVisibleEnvelope = true;
                }
            }
            if (hadVisibleEnvelope)
            {
                GenerateEnvelopeKeyItem(ref graphics, ref keyCursor, "[key.MaxEvapTemp]", Color.Blue, xStart);
            }

            //Max pressure line key - Condensing Unit only
            if (envelopeKey.ProductClass == ProductClass.CondUnit)
            {
                // Only condensing-unit keys get the max pressure row.
                GenerateNarrowEnvelopeKeyItem(ref graphics, ref keyCursor, "[key.MaxPressureLimit]", Color.Red, xStart);
            }

            if (envelopeKey.HasMaxPowerLine)
            {
                GenerateVerticalEnvelopeKeyItem(ref graphics, ref keyCursor, envelopeKey.MaxPowerLineKey, Color.Black, xStart);
            }

            //Conditions Cross
            if (envelopeKey.ConditionsInsideEnvelope)
            {
                GenerateEnvelopeKeyCrossItem(ref graphics, ref keyCursor, envelopeKey, xStart);
            }

            // The frequency row needs both the key's flag and the caller's flag.
            if (envelopeKey.IsEnvForVS & isForVS)
            {
                GenerateFrequencyRangeKeyItem(ref graphics, ref keyCursor, freqRange, xStart);
            }
            #endregion Key

            //Refrigerant icon, and Refrigerant Dew Point
            if (refTypeIcon != null)
            {
                // The icon is drawn at 30 by 18, centred on the current row since 9 is half its
                // height.
                graphics.DrawImage(refTypeIcon, xStart + 5, keyCursor + (int)(_lineHeight / 2 - 9), (int)30, (int)18);

                // Uses GetTranslatedWord with a plain key, unlike the row helpers, which call
                // GetTranslatedText.
                string text = _languageTranslator.GetTranslatedWord(_language, "DewPoint");
                SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);
                graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            }
        }

        /// <summary>
        /// Draws a 20 by 5 solid bar centred on the first text line, then the wrapped label 30
        /// pixels to its right.
        /// </summary>
        private void GenerateEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);

            string text = _languageTranslator.GetTranslatedText(_language, keyName);
            SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)((_lineHeight / 2) - 2.5), 20, 5);
            graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            // The advance includes half a line of spacing, so a two-line label moves the cursor
            // three line heights.
            keyCursor += (int)(size.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// Same layout as the solid row, but with a 20 by 16 box hatched on white and outlined in
        /// the key colour.
        /// </summary>
        private void GenerateEnvelopeKeyHatchedItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            HatchBrush brush = new HatchBrush(HatchStyle.ForwardDiagonal, keyColour, Color.White);
            Pen pen = new Pen(keyColour, 2f);

            string text = _languageTranslator.GetTranslatedText(_language, keyName);
            SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)((_lineHeight / 2) - 9), 20, 16);
            graphics.DrawRectangle(pen, xStart + 10, keyCursor + (int)((_lineHeight / 2) - 9), 20, 16);

            graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            keyCursor += (int)(size.Height * 1.5);

            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Uses a 2-pixel-high bar for a thin horizontal line such as the pressure limit.
        /// </summary>
        private void GenerateNarrowEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);

            string text = _languageTranslator.GetTranslatedText(_language, keyName);
            SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 10, keyCursor + (int)((_lineHeight / 2) - 1), 20, 2);
            graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            keyCursor += (int)(size.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// Uses a 2 by line-height bar at xStart + 19, centred in the 20-pixel swatch column, for a
        /// vertical limit line.
        /// </summary>
        private void GenerateVerticalEnvelopeKeyItem(ref Graphics graphics, ref int keyCursor, string keyName, Color keyColour, int xStart)
        {
            SolidBrush brush = new SolidBrush(keyColour);

            string text = _languageTranslator.GetTranslatedText(_language, keyName);
            SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);

            graphics.FillRectangle(brush, xStart + 19, keyCursor, 2, (int)_lineHeight);
            graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            keyCursor += (int)(size.Height * 1.5);

            brush.Dispose();
        }

        /// <summary>
        /// Composes the label from bracketed keys and the operating values, then passes the whole
        /// string, numbers included, to GetTranslatedText. Transcritical envelopes use °C and bar;
        /// other envelopes put °C only after the condensing value. For Evap -10 and Cond 45 under
        /// an English culture, a plain condensing envelope gives "[key.EvaporatingTemp] /
        /// [key.CondensingTemp]   -10.0 / 45.0 °C".
        /// </summary>
        private void GenerateEnvelopeKeyCrossItem(ref Graphics graphics, ref int keyCursor, EnvelopeKeyViewModel envelopeKey, int xStart)
        {
            StringBuilder keyText = new StringBuilder();
            keyText.Append("[key.EvaporatingTemp] / ");
            if (envelopeKey.IsTranscrit)
            {
                keyText.Append("[key.DischargePressure]   ");
            }
            else if (envelopeKey.IsUnitEnv)
            {
                keyText.Append("[key.AmbientTemp]   ");
            }
            else
            {
                keyText.Append("[key.CondensingTemp]   ");
            }
            keyText.Append(envelopeKey.Evap.ToString("N1"));
            if (envelopeKey.IsTranscrit) keyText.Append(" °C");
            keyText.Append(" / ");
            keyText.Append(envelopeKey.Cond.ToString("N1"));
            if (envelopeKey.IsTranscrit)
            {
                keyText.Append(" bar");
            }
            else
            {
                keyText.Append(" °C");
            }

            string text = _languageTranslator.GetTranslatedText(_language, keyText.ToString());
            SizeF size = graphics.MeasureString(text, _font, _imageWidth - 50);

            Pen pen = new Pen(Color.Red, 2f);
            // The two strokes form a 10-pixel red X, matching the chart's operating-point mark.
            graphics.DrawLine(pen, xStart + 15, keyCursor + _lineHeight / 2 - 5, xStart + 25, keyCursor + _lineHeight / 2 + 5);
            graphics.DrawLine(pen, xStart + 15, keyCursor + _lineHeight / 2 + 5, xStart + 25, keyCursor + _lineHeight / 2 - 5);

            graphics.DrawString(text, _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            pen.Dispose();
            keyCursor = keyCursor + (int)(size.Height * 1.5);
        }

        /// <summary>
        /// Only the label key is translated; the range text and " Hz" are appended as given.
        /// </summary>
        private void GenerateFrequencyRangeKeyItem(ref Graphics graphics, ref int keyCursor, string range, int xStart)
        {
            StringBuilder rangeText = new StringBuilder();
            rangeText.Append(_languageTranslator.GetTranslatedText(_language, "[key.FrequencyRange] "));
            rangeText.Append(range);
            rangeText.Append(" Hz");

            SizeF size = graphics.MeasureString(rangeText.ToString(), _font, _imageWidth - 50);

            graphics.DrawString(rangeText.ToString(), _font, Brushes.Black, new RectangleF(xStart + 40, keyCursor, size.Width, size.Height));
            keyCursor += (int)(size.Height * 1.5);
        }

        #endregion Image with Key

        //Private Members
        private IViewModelFactory _viewModelFactory;
        /// <summary>
        /// Margins are in pixels. _topMargin is where vertical grid lines start and is subtracted
        /// twice in scale.
        /// </summary>
        private int _topMargin = 8;
        /// <summary>
        /// DrawAxes adds 25 or 40 to this for the plot edge, but uses it unchanged for the white
        /// background.
        /// </summary>
        private int _leftMargin = 35;
        /// <summary>
        /// Sets where horizontal grid lines, limit lines and the X axis stop on the right.
        /// </summary>
        private int _rightMargin = 5;
        /// <summary>
        /// Insets the plot's top and bottom and leaves room below it for X labels and the icon.
        /// </summary>
        private int _bottomMargin = 30;
        private float[] _dashValues = new float[2] { 5f, 5f }; //Gives equal size dashes and gaps
        private IViewModelFactory ViewModelFactory { get { return _viewModelFactory; } }

        private ILanguageProvider _languageTranslator;
        private string _language;

        //Needed to keep data around for drawing methods.
        private float _lineHeight;
        /// <summary>
        /// Set by DrawAxes and read by scale, so nothing can be scaled before DrawAxes runs.
        /// </summary>
        private Rectangle _plot;
        /// <summary>
        /// Whole-number axis ranges copied from the view model before drawing.
        /// </summary>
        private int _yStart, _yEnd, _xStart, _xEnd;
        /// <summary>
        /// Chart area size; the keyed method narrows the width for the chart and then sets it to
        /// 300 for the legend.
        /// </summary>
        private int _imageWidth, _imageHeight;
        private Color _backgroundColour;
        private Font _font;
    }
}
