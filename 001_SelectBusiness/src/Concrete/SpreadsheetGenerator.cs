/*
 * Turns selection-tool view models into delimited text reports: polynomial and coefficient sheets,
 * performance tables, selection lists, data-frame exports, pack results and annual running cost
 * tables. Each public method builds its text top to bottom in a StringBuilder. Labels are written
 * as "[key.Name]" placeholders rather than final text. Every method reads the two separators that
 * a constructor fixes once. Footnote markers are first written as placeholders such as "*7*",
 * "*&*" or a bare warning character, and are swapped for asterisk runs only after the body is
 * complete. The footnote lines that follow are then written in that same order, so a marker's run
 * length matches its note.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Holds no state beyond the two separators, so one instance can produce any number of reports
    /// with the same number style; a report in another style needs a new instance.
    /// </summary>
    public class SpreadsheetGenerator : ISpreadsheetGenerator
    {
        /// <summary>
        /// Passed to ToRoundedString wherever a number cell should use the chosen decimal mark.
        /// Calls that omit it, or numbers printed through plain string interpolation, don't take
        /// this setting.
        /// </summary>
        private string DecimalSeparator { get; set; }
        /// <summary>
        /// Separates cells in every CSV method. Some labels place it inside a quoted cell, as in
        /// "[key.Capacity], kW", where it is part of the cell text and doesn't start a new cell.
        /// </summary>
        private string CsvDelimiter { get; set; }

        /// <summary>
        /// A language code is matched against the framework's culture list to pick the decimal mark
        /// and list separator that spreadsheets of that locale expect.
        /// </summary>
        public SpreadsheetGenerator(string language)
        {
            if (language != null)
            {
                // Compares only the two-letter code, so "de" matches and "de-DE" matches nothing.
                // When several cultures share the code, FirstOrDefault takes the first one in the
                // order GetCultures returns them.
                var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == language);
                // A code that matches no culture leaves culture null, and both separators fall
                // back to "." and ",", the same as a null language.
                DecimalSeparator = culture != null ? culture.NumberFormat.NumberDecimalSeparator : ".";
                CsvDelimiter = culture != null ? culture.TextInfo.ListSeparator : ",";
            }
            else
            {
                // A null language skips the culture lookup and gives the same defaults as an
                // unknown one.
                DecimalSeparator = ".";
                CsvDelimiter = ",";
            }
        }

        /// <summary>
        /// csvFormat holds a CSVFormat value; International replaces the language's separators.
        /// </summary>
        public SpreadsheetGenerator(string language, int csvFormat) : this(language)
        {
            // The chained constructor has already run, so this overwrites the language's
            // separators. Any csvFormat other than International keeps them unchanged.
            if (csvFormat == (int)CSVFormat.International)
            {
                DecimalSeparator = ".";
                CsvDelimiter = ",";
            }
        }

        public string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion)
        {
            // Passes a null softwareVersion, so the version cell holds only dataVersion with no "
            // / " prefix.
            return GeneratePolynomialsCsv(polynomials, isGlide, dataVersion, null);
        }

        public string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion, string softwareVersion)
        {
            // An empty additionalMessage fails the IsNullOrEmpty check at the end of the full
            // overload, so no trailing message line is written.
            return GeneratePolynomialsCsv(polynomials, isGlide, string.Empty, dataVersion, softwareVersion);
        }

        /// <summary>
        /// Writes, in order, a header with model and refrigerant, the fixed conditions, a
        /// ten-column coefficient grid, the formula with its X, S and D definitions, and then
        /// warning lines. A reader depends on the grid sitting under the C0..C9 header row, so the
        /// header and the row writer must stay in step.
        /// </summary>
        public string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string additionalMessage, string dataVersion, string softwareVersion)
        {
            var strCsv = new StringBuilder();
            // Two delimiters in a row leave an empty second cell, putting the refrigerant name in
            // the third column.
            strCsv.AppendLine($"\"{polynomials.ModelName}\"{CsvDelimiter}{CsvDelimiter}\"{polynomials.RefrigerantName}\"");
            strCsv.Append($"[key.Version]{CsvDelimiter}\"");
            // With both versions the cell reads software version, " / ", then data version, all
            // inside one pair of quotes opened on the previous line.
            if (softwareVersion != null)
            {
                strCsv.Append(softwareVersion + " / ");
            }
            strCsv.AppendLine(dataVersion + "\"");
            strCsv.AppendLine();
            strCsv.AppendLine();
            // Transcritical models get no liquid subcooling row. Every other model gets it in the
            // temperature-difference unit.
            if (!polynomials.IsTranscriticalModel)
            {
                // Units arrive with the HTML entity for the degree sign; Replace turns "&#176;"
                // into "°" so the sheet shows the symbol itself.
                strCsv.AppendLine($"[key.LiquidSubcooling]{CsvDelimiter}{CsvDelimiter}\"{polynomials.LiquidSubcooling.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TempDiffUnit.Replace("&#176;", "°")}\"");
            }
            // The cast prints Voltage as a whole number, followed by a separate "V" unit cell.
            strCsv.AppendLine($"[key.Voltage]{CsvDelimiter}{CsvDelimiter}\"{(int)polynomials.Voltage}\"{CsvDelimiter}\"V\"");
            strCsv.AppendLine($"[key.PowerSupply]{CsvDelimiter}{CsvDelimiter}\"{polynomials.PowerSupplyName}\"");            
            // With UseSGR the suction row shows an absolute return temperature in TemperatureUnit;
            // otherwise it shows superheat, a difference, in TempDiffUnit.
            if (polynomials.UseSGR)
            {
                strCsv.AppendLine($"[key.SuctionReturnTemperature]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SuctionReturnTemp.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            else
            {
                strCsv.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SuctionSuperheat.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TempDiffUnit.Replace("&#176;", "°")}\"");
            }

            strCsv.AppendLine($"[key.SweptVol]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SweptVolume.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.VolumeUnit}\"");
            // Only digital models get a percent-loaded row. Its value is written through
            // interpolation, not ToRoundedString.
            if (polynomials.IsDigital)
            {
                strCsv.AppendLine($"[key.PercentLoaded]{CsvDelimiter}{CsvDelimiter}\"{polynomials.PercentLoaded}\"");
            }
            // Variable-speed models get one speed row: synchronous ones in "1/min" from SpeedRPM,
            // the rest in "Hz" from SpeedHz.
            if (polynomials.IsVariableSpeed)
            {
                if (polynomials.IsSynchronous)
                {
                    strCsv.AppendLine($"[key.CompressorSpeed]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SpeedRPM}\"{CsvDelimiter}\"1/min\"");
                }
                else
                {
                    strCsv.AppendLine($"[key.DriveFrequency]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SpeedHz}\"{CsvDelimiter}\"Hz\"");
                }
            }
            if (isGlide)
            {
                // For glide refrigerants this writes a single label cell saying the temperatures
                // refer to the dew point. The coefficient method writes the reference taken from
                // its tempRef argument instead.
                strCsv.AppendLine("[key.DewPoint]");
            }
            if (polynomials.IsMusselEVI)
            {
                // EviSetup equal to 1 selects the flash-tank wording; any other value, zero
                // included, selects the economizer heat exchanger.
                if (polynomials.EviSetup == 1)
                {
                    strCsv.AppendLine($"[key.EviSetup]{CsvDelimiter}{CsvDelimiter} With [key.FlashTank]");
                }
                else
                {
                    strCsv.AppendLine($"[key.EviSetup]{CsvDelimiter}{CsvDelimiter} With [key.EconomizerHX]");
                }                
                // These two rows split on the condenser outlet temperature tc2. Below
                // CondenserOutletTemp a subcooling value applies; at or above it, the next row
                // gives D as a linear function of tc2. The numbers go through interpolation with
                // the current culture, not DecimalSeparator.
                strCsv.AppendLine($"tc2 < {polynomials.CondenserOutletTemp} {polynomials.TemperatureUnit.Replace("&#176;", "°")} [key.Subcooling]{CsvDelimiter}{CsvDelimiter}{polynomials.Subcooling}{CsvDelimiter}{polynomials.TempDiffUnit.Replace("&#176;", "°")}");
                strCsv.AppendLine($"tc2 >= {polynomials.CondenserOutletTemp} {polynomials.TemperatureUnit.Replace("&#176;", "°")}{CsvDelimiter}{CsvDelimiter}\"D = 2.7 bar . tc2/{polynomials.TemperatureUnit.Replace("&#176;", "°")} - 7.79 bar\"");
                // The injection superheat row and the heat-exchanger delta-T row both print
                // MusselEVIInfoTemp and MusselEVIInfoUnit.
                strCsv.AppendLine($"[key.InjectionSuperheat] {CsvDelimiter}{CsvDelimiter}{polynomials.MusselEVIInfoTemp}{CsvDelimiter}{polynomials.MusselEVIInfoUnit}");
                strCsv.AppendLine($"[key.DeltaTatHx] {CsvDelimiter}{CsvDelimiter}{polynomials.MusselEVIInfoTemp}{CsvDelimiter}{polynomials.MusselEVIInfoUnit}");
            }
            strCsv.AppendLine();
            strCsv.AppendLine();

            // The leading delimiter leaves the first column free for the row titles that
            // GeneratePolynomialsRowCsv writes. C0..C9 then head the ten value columns.
            strCsv.AppendLine($"{CsvDelimiter}C0{CsvDelimiter}C1{CsvDelimiter}C2{CsvDelimiter}C3{CsvDelimiter}C4{CsvDelimiter}C5{CsvDelimiter}C6{CsvDelimiter}C7{CsvDelimiter}C8{CsvDelimiter}C9");
            foreach (var row in polynomials.CoefficientRows)
            {
                // Each coefficient row is followed by a blank line, so the rows in the grid are
                // double-spaced.
                strCsv.AppendLine(GeneratePolynomialsRowCsv(row));
                strCsv.AppendLine();
            }
            // Gives the ten-term cubic in S and D that the C0..C9 columns feed. Term order matches
            // column order, for example C4 multiplies S*D.
            strCsv.AppendLine(CsvDelimiter + "X = C0 + C1*S + C2*D + C3*S^2 + C4*S*D + C5*D^2 + C6*S^3 + C7*D*S^2 +C8*S*D^2 + C9*D^3");
            strCsv.AppendLine();
            // X, S and D are each written into one quoted cell in the second column, starting with
            // the letter and " = ", so the definitions sit under the formula.
            strCsv.Append(CsvDelimiter + "\"X = ");
            strCsv.Append(polynomials.X);
            strCsv.AppendLine("\"");
            strCsv.Append(CsvDelimiter + "\"S = ");
            strCsv.Append(polynomials.S);
            strCsv.AppendLine("\"");
            strCsv.Append(CsvDelimiter + "\"D = ");
            strCsv.Append(polynomials.D);
            strCsv.AppendLine("\"");
            strCsv.AppendLine();

            if (polynomials.IsMusselEVI)
            {
                // Extra legend lines for the EVI block, explaining the delta-T and tc2 symbols
                // used in the conditions above.
                strCsv.AppendLine("\"[key.DeltaTatHx] : LO - t7D, s. [key.SystemDiagram]\"");
                strCsv.AppendLine("tc2 : [key.CondenserOutletTemp]");
            }

            // The coefficients warning is always written. The transcritical and EVI warnings that
            // follow depend on the model flags, and the caller's message comes last.
            strCsv.AppendLine("[key.CoefficientsWarning]");

            if (!polynomials.IsTranscriticalModel)
            {
                strCsv.AppendLine("[key.NonTLPolyWarning]");
            }

            if (polynomials.IsEVI)
            {
                strCsv.AppendLine("[key.EviCompPolyWarning]");
            }

            if (!string.IsNullOrEmpty(additionalMessage))
            {
                // The message is wrapped in quotes but its own quote characters are not doubled,
                // so a message containing a quote changes how the line splits.
                strCsv.AppendLine("\""+ additionalMessage +"\"");
            }

            return strCsv.ToString();
        }

        /// <summary>
        /// Always writes exactly ten value cells after the title cell. For example, a row with 7
        /// coefficients fills C0..C6 and leaves C7..C9 as bare delimiters, while coefficients past
        /// the tenth are not written.
        /// </summary>
        private string GeneratePolynomialsRowCsv(PolynomialsRowViewModel row)
        {
            var strCsv = new StringBuilder();
            // The comma after the title sits inside the quotes, so it is cell text and not a
            // split. The unit follows the closing quote in the same cell, separated by a space.
            strCsv.Append("\"[key.");
            strCsv.Append(row.Title);
            strCsv.Append("],\" ");
            strCsv.Append(row.Unit);
            for (var i = 0; i < 10; i++)
            {
                strCsv.Append(CsvDelimiter);
                if (row.Coefficients.Length > i)
                {
                    strCsv.Append("\"");
                    // Coefficients are rounded to 12 digits using the chosen decimal mark; the
                    // quotes keep a comma decimal mark from splitting the cell.
                    strCsv.Append(row.Coefficients[i].ToRoundedString(12, DecimalSeparator));
                    strCsv.Append("\"");
                }
            }

            return strCsv.ToString();
        }

        public string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string dataVersion)
        {
            // Same layering as the polynomial overloads: no software version, then no additional
            // message.
            return GenerateCoefficientCsv(polynomials, isGlide, tempRef, dataVersion, null);
        }

        public string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string dataVersion, string softwareVersion)
        {
            return GenerateCoefficientCsv(polynomials, isGlide, tempRef, string.Empty, dataVersion, softwareVersion);
        }

        /// <summary>
        /// The three-variable counterpart of GeneratePolynomialsCsv. It adds R as a variable and
        /// uses twenty coefficients C0..C19. The rest of the header and footer follows the same
        /// order, with small differences noted below.
        /// </summary>
        public string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string additionalMessage, string dataVersion, string softwareVersion)
        {
            var strCsv = new StringBuilder();
            strCsv.AppendLine($"\"{polynomials.ModelName}\"{CsvDelimiter}{CsvDelimiter}\"{polynomials.RefrigerantName}\"");
            strCsv.Append($"[key.Version]{CsvDelimiter}\"");
            if (softwareVersion != null)
            {
                strCsv.Append(softwareVersion + " / ");
            }
            strCsv.AppendLine(dataVersion + "\"");
            strCsv.AppendLine();
            strCsv.AppendLine();
            if (!polynomials.IsTranscriticalModel)
            {
                strCsv.AppendLine($"[key.LiquidSubcooling]{CsvDelimiter}{CsvDelimiter}\"{polynomials.LiquidSubcooling.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TempDiffUnit.Replace("&#176;", "°")}\"");
            }
            // Here the "V" unit is written without quotes, unlike the polynomial sheet.
            strCsv.AppendLine($"[key.Voltage]{CsvDelimiter}{CsvDelimiter}\"{(int)polynomials.Voltage}\"{CsvDelimiter}V");
            strCsv.AppendLine($"[key.PowerSupply]{CsvDelimiter}{CsvDelimiter}\"{polynomials.PowerSupplyName}\"");
            if (polynomials.UseSGR)
            {
                strCsv.AppendLine($"[key.SuctionReturnTemperature]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SuctionReturnTemp.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            else
            {
                strCsv.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SuctionSuperheat.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.TempDiffUnit.Replace("&#176;", "°")}\"");
            }

            strCsv.AppendLine($"[key.SweptVol]{CsvDelimiter}{CsvDelimiter}\"{polynomials.SweptVolume.ToRoundedString(2, DecimalSeparator)}\"{CsvDelimiter}\"{polynomials.VolumeUnit}\"");
            if (polynomials.IsDigital)
            {
                // "N0" formats PercentLoaded with the current culture's group separators and no
                // decimals, so 75.6 prints as "76".
                strCsv.AppendLine($"[key.PercentLoaded]{CsvDelimiter}{CsvDelimiter}\"{polynomials.PercentLoaded.ToString("N0")}\"");
            }
            if (isGlide)
            {
                // AppendFormat writes no line break. The temperature-reference label, such as
                // "[key.DewPoint]" from the enum name, shares its line with the next text written,
                // either the EVI setup row or the blank line that follows.
                strCsv.AppendFormat("[key.{0}]", tempRef.ToString());
            }
            if (polynomials.IsMusselEVI)
            {
                // Unlike the polynomial sheet, EviSetup is not consulted; the economizer
                // heat-exchanger wording is always used.
                strCsv.AppendLine($"[key.EviSetup]{CsvDelimiter}{CsvDelimiter} With [key.EconomizerHX]");
                strCsv.AppendLine($"tc2 < {polynomials.CondenserOutletTemp} {polynomials.TemperatureUnit.Replace("&#176;", "°")} [key.Subcooling]{CsvDelimiter}{CsvDelimiter}{polynomials.Subcooling}{CsvDelimiter}{polynomials.TempDiffUnit.Replace("&#176;", "°")}");
                strCsv.AppendLine($"tc2 >= {polynomials.CondenserOutletTemp} {polynomials.TemperatureUnit.Replace("&#176;", "°")}{CsvDelimiter}{CsvDelimiter}\"D = 2.7 bar . tc2/{polynomials.TemperatureUnit.Replace("&#176;", "°")} - 7.79 bar\"");
                strCsv.AppendLine($"[key.InjectionSuperheat] {CsvDelimiter}{CsvDelimiter}{polynomials.MusselEVIInfoTemp}{CsvDelimiter}{polynomials.MusselEVIInfoUnit}");
                strCsv.AppendLine($"[key.DeltaTatHx] {CsvDelimiter}{CsvDelimiter}{polynomials.MusselEVIInfoTemp}{CsvDelimiter}{polynomials.MusselEVIInfoUnit}");
            }
            strCsv.AppendLine();
            strCsv.AppendLine();


            // Header for twenty value columns C0..C19, again with an empty first column for row
            // titles.
            strCsv.AppendLine($"{CsvDelimiter}C0{CsvDelimiter}C1{CsvDelimiter}C2{CsvDelimiter}C3{CsvDelimiter}C4{CsvDelimiter}C5{CsvDelimiter}C6{CsvDelimiter}C7{CsvDelimiter}C8{CsvDelimiter}C9{CsvDelimiter}C10{CsvDelimiter}C11{CsvDelimiter}C12{CsvDelimiter}C13{CsvDelimiter}C14{CsvDelimiter}C15{CsvDelimiter}C16{CsvDelimiter}C17{CsvDelimiter}C18{CsvDelimiter}C19");
            foreach (var row in polynomials.CoefficientRows)
            {
                // GenerateCoefficientRowCsv writes one cell per coefficient with no padding, so a
                // row with fewer than twenty leaves trailing columns absent.
                strCsv.AppendLine(GenerateCoefficientRowCsv(row));
                strCsv.AppendLine();
            }
            // The twenty-term cubic in S, D and R. The term order here fixes which column each
            // coefficient belongs to; for example, C10 multiplies S*D*R.
            strCsv.AppendLine(CsvDelimiter + "X = C0 + C1*S + C2*D + C3*R + C4*S*D + C5*S*R + C6*D*R + C7*S^2 + C8*D^2 + C9*R^2 + C10*S*D*R + C11*S^2*D + C12*S^2*R + C13*S^3 + C14*S*D^2 + C15*D^2*R + C16*D^3 + C17*S*R^2 + C18*D*R^2 + C19*R^3");
            strCsv.AppendLine();
            strCsv.Append(CsvDelimiter + "\"X = ");
            strCsv.Append(polynomials.X);
            strCsv.AppendLine("\"");
            strCsv.Append(CsvDelimiter + "\"S = ");
            strCsv.Append(polynomials.S);
            strCsv.AppendLine("\"");
            strCsv.Append(CsvDelimiter + "\"D = ");
            strCsv.Append(polynomials.D);
            strCsv.AppendLine("\"");
            // R gets a definition line like X, S and D, because it appears in the formula above.
            strCsv.Append(CsvDelimiter + "\"R = ");
            strCsv.Append(polynomials.R);
            strCsv.AppendLine("\"");
            strCsv.AppendLine();

            if (polynomials.IsMusselEVI)
            {
                strCsv.AppendLine("\"[key.DeltaTatHx] : LO - t7D, s. [key.SystemDiagram]\"");
                strCsv.AppendLine("tc2 : [key.CondenserOutletTemp]");
            }
            
            strCsv.AppendLine("[key.CoefficientsWarning]");
            
            if (!polynomials.IsTranscriticalModel)
            {
                strCsv.AppendLine("[key.NonTLPolyWarning]");
            }

            if (polynomials.IsEVI)
            {
                strCsv.AppendLine("[key.EviCompPolyWarning]");
            }

            if (!string.IsNullOrEmpty(additionalMessage))
            {
                strCsv.AppendLine("\"" + additionalMessage + "\"");
            }

            return strCsv.ToString();
        }

        /// <summary>
        /// Rounds each coefficient to 17 digits, against 12 in the polynomial row writer, and
        /// writes as many cells as the row holds.
        /// </summary>
        private string GenerateCoefficientRowCsv(PolynomialsRowViewModel row)
        {
            var strCsv = new StringBuilder();
            strCsv.Append("\"[key.");
            strCsv.Append(row.Title);
            // Same quoting as the polynomial row: the title and its comma are quoted, and the unit
            // follows outside the quotes in the same cell.
            strCsv.Append("],\" ");
            strCsv.Append(row.Unit);
            for (var i = 0; i < row.Coefficients.Length; i++)
            {
                strCsv.Append(CsvDelimiter);
                if (row.Coefficients.Length > i)
                {
                    strCsv.Append("\"");
                    strCsv.Append(row.Coefficients[i].ToRoundedString(17, DecimalSeparator));
                    strCsv.Append("\"");
                }
            }

            return strCsv.ToString();
        }

        public string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion)
        {
            return this.GenerateTablesReportCsv(tables, conditions, model, dataVersion, null);
        }

        /// <summary>
        /// Writes a condition header, then each performance table through GenerateTableCsv, then
        /// footnotes. Table markers are numbered inside GenerateTableCsv, while the restriction and
        /// engineering notes here are numbered separately from "*".
        /// </summary>
        public string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion, string softwareVersion)
        {
            var strCsv = new StringBuilder();
            // The report starts with an empty line before the version row.
            strCsv.AppendLine();

            strCsv.Append("[key.Version]" + CsvDelimiter + "\"");
            if (softwareVersion != null)
            {
                strCsv.Append(softwareVersion + " / ");
            }
            // After the version cell, three delimiters put today's date in the fifth column. "MMM"
            // uses the current culture's month abbreviations.
            strCsv.AppendLine($"{dataVersion}\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{DateTime.Now:dd-MMM-yy}");
            strCsv.AppendLine();
            // A missing primary refrigerant gives an empty quoted cell instead of throwing.
            strCsv.AppendLine("[key.Refrigerant]" + CsvDelimiter + "\"" + (conditions.PrimaryRefrigerant != null ? conditions.PrimaryRefrigerant.Name : string.Empty) + "\"");
            strCsv.AppendLine("[key.PowerSupply]" + CsvDelimiter + "\"" + ((model.PowerSupplyName) ?? "?") + "\"");
            if (conditions.UseSgr)
            {
                // GetValueOrDefault prints a null SGR as zero. The value and its unit share one
                // quoted cell with no space between them.
                strCsv.AppendLine("[key.SuctionReturnTemperature]" + CsvDelimiter + "\"" + conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator) + conditions.TemperatureUnit.Replace("&#176;", "°") + "\"");
            }
            else
            {
                strCsv.AppendLine("[key.SuctionSuperheat]" + CsvDelimiter + "\"" + conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator) + conditions.TempDiffUnit.Replace("&#176;", "°") + "\"");
            }
            
            // Compressor and HLR reports add a liquid row, either an absolute liquid temperature
            // or subcooling, and for glide refrigerants a note naming the temperature reference.
            if (conditions.IsCompressorOrHlr)
            {
                if (conditions.UseLiq)
	            {
                    strCsv.AppendLine("[key.LiquidTemperature]" + CsvDelimiter + "\"" + conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator) + conditions.TemperatureUnit.Replace("&#176;", "°") + "\"");
	            }
                else
                {
                    // A space goes between value and unit only when the unit has no degree entity.
                    // So a "&#176;"-based unit follows the number directly, while a plain unit
                    // such as "K" is set apart by a space.
                    strCsv.AppendLine("[key.LiquidSubcooling]" + CsvDelimiter + "\"" + conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator) + (conditions.TempDiffUnit.IndexOf("&#176;") > -1 ? "" : " ") + conditions.TempDiffUnit.Replace("&#176;", "°") + "\"");    
                }
                
                if (conditions.PrimaryRefrigerant != null && conditions.PrimaryRefrigerant.IsGlide)
                {
                    // The reference is the mid point when UseMidPoint is set, otherwise the dew
                    // point, written as one label cell.
                    strCsv.AppendLine("[key." + (conditions.UseMidPoint ? "MidPoint" : "DewPoint") + "]");
                }
                strCsv.AppendLine();
            }

            // Non-HLR condensing unit reports write the glide note here, then a blank line and the
            // unit's name, with "?" when it is null.
            if (conditions.IsNonHlrCondensingUnit)
            {
                if (conditions.PrimaryRefrigerant != null && conditions.PrimaryRefrigerant.IsGlide)
                {
                    strCsv.AppendLine("[key." + (conditions.UseMidPoint ? "MidPoint" : "DewPoint") + "]");
                }

                strCsv.AppendLine();
                strCsv.AppendLine($"[key.CondensingUnit]{CsvDelimiter}\"{(conditions.CondensingUnitName) ?? "?"}\"");
            }


            // The compressor row is always written, with "?" standing in for a null name.
            strCsv.AppendLine($"[key.Compressor]{CsvDelimiter}\"{(conditions.CompressorName ?? "?")}\"");
            if (model.IsDigital)
            {
                strCsv.AppendLine($"[key.PercentLoaded]{CsvDelimiter} \"{conditions.PercentLoaded}\"");
            }
            if (model.IsVariableSpeed)
            {
                // For variable-speed models, a capacity requirement takes the place of a speed
                // row. The requirement is labelled heating or cooling from CapRequirementType,
                // with any value other than Heating counted as cooling.
                if (conditions.UseRequirement)
                {
                    if (conditions.CapRequirementType == (int)SelectBusiness.SelectObjects.CapacityRequirementType.Heating)
                    {
                        // When Requirement is null, the interpolated null prints nothing, so the
                        // cell holds only a space and the capacity unit.
                        strCsv.AppendLine($"[key.HeatingCapRequirement]{CsvDelimiter}\"{(conditions.Requirement.HasValue ? conditions.Requirement.GetValueOrDefault().ToRoundedString(1, DecimalSeparator) : null)} {conditions.CapacityUnit}\"");
                    }
                    else
                    {
                        strCsv.AppendLine($"[key.CoolingCapRequirement]{CsvDelimiter}\"{(conditions.Requirement.HasValue ? conditions.Requirement.GetValueOrDefault().ToRoundedString(1, DecimalSeparator) : null)} {conditions.CapacityUnit}\"");
                    }
                }
                else
                {
                    // Without a requirement the fixed speed is shown, in 1/min for synchronous
                    // drives and Hz otherwise.
                    if (model.IsSynchronous)
                    {
                        strCsv.AppendLine($"[key.CompressorSpeed]{CsvDelimiter}\"{model.SpeedRPM} 1/min\"");
                    }
                    else
                    {
                        strCsv.AppendLine($"[key.DriveFrequency]{CsvDelimiter}\"{model.SpeedHz} Hz\"");
                    }
                }
            }

            strCsv.AppendLine();
            // Each table is followed by a blank line. GenerateTableCsv restarts its own warning
            // legend at "*" for every table.
            foreach (TableViewModel table in tables.Tables)
            {
                strCsv.AppendLine(GenerateTableCsv(table));
                strCsv.AppendLine();
            }

            if (!model.IsOfficialModel)
            {
                // Written whenever the model isn't official, before any restriction note.
                strCsv.AppendLine("\"[key.PrelimAndUnofficialData_popup]\"");
            }

            // Numbering starts at "*". The break stops after the first restricted table, so one
            // restriction note at most is written and the legend grows to "**" only in that case.
            string legendStr = GenerateLegendIndicator(1);
            if (tables.Tables.Any(t => t.HasRestriction))
            {
                foreach (TableViewModel table in tables.Tables.Where(t => t.HasRestriction).ToList())
                {
                    strCsv.AppendLine($"\"{legendStr}[key.Restriction{table.RestrictionCode}_popup]\"");
                    legendStr = GenerateLegendIndicator(legendStr.Length + 1);
                    break;
                }
            }

            // The engineering-limit note takes the next free marker: "*" when no restriction note
            // was written, "**" when one was.
            if (tables.HasEngineeringPoints)
            {
                strCsv.AppendLine("\"" + legendStr + "[key.Warning_OpPointOutsideReleasedLimitEng]\"");
            }

            return strCsv.ToString();
        }

        public string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion)
        {
            return GenerateSelectionListReportCsv(selectionList, conditions, dataVersion, null);
        }

        /// <summary>
        /// Writes the shared header, a data column header row, and one line per valid compressor.
        /// Hidden columns are dropped from both the header row and every data row so cells stay
        /// under their headers.
        /// </summary>
        public string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion)
        {
            var sb = new StringBuilder();
            sb.AppendLine();

            // The header helper takes the delimiter as an argument, so the clipboard method can
            // use tabs with the same layout.
            sb.Append(GenerateSelectionListHeader(selectionList, conditions, dataVersion, softwareVersion, CsvDelimiter));

            var dataToHideIdx = new List<int>();
            for (int i = 0; i < selectionList.DataColumnHeaders.Count; i++)
            {
                // A column whose header equals the HideColumn name is skipped here, and its index
                // is recorded so GenerateSelectionListRow skips the matching data cell.
                if(selectionList.DataColumnHeaders[i].Equals(Params.HideColumn.ToString()))
                {
                    dataToHideIdx.Add(i);
                    continue;
                }

                // TechData headers are written unquoted with no sub-header. Every other header is
                // quoted together with its sub-header, so DataColumnSubHeaders must be non-null at
                // each index used.
                if (selectionList.DataColumnHeaders[i].StartsWith("TechData"))
                {
                    sb.Append($"{CsvDelimiter}[key.");
                    sb.Append(selectionList.DataColumnHeaders[i]);
                    sb.Append("]");
                }
                else 
                {
                    sb.Append($"{CsvDelimiter}\"[key.");
                    sb.Append(selectionList.DataColumnHeaders[i]);
                    // A non-blank sub-header adds ", " after the label, so "Capacity" with "kW"
                    // gives "[key.Capacity], kW". A blank one leaves the label, a space and the
                    // blank text.
                    sb.Append($"]{(!string.IsNullOrEmpty(selectionList.DataColumnSubHeaders[i].Trim()) ? ", " : "")} ");
                    sb.Append(selectionList.DataColumnSubHeaders[i]);
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            foreach (var row in selectionList.ValidCompressors)
            {
                // Only ValidCompressors are listed, and empty cells stay empty because emptyCell
                // is passed as "".
                sb.AppendLine(GenerateSelectionListRow(conditions.View, row, selectionList.HasFamilyColumn, selectionList.HasLoadingColumn, selectionList.HasSpeedHzColumn, selectionList.HasSpeedRPMColumn, selectionList.HasRefrigerantColumn, CsvDelimiter, string.Empty, dataToHideIdx));
            }

            sb.AppendLine();
            
            return sb.ToString();
        }

        /// <summary>
        /// Shared by the CSV and tab-separated selection list reports. DisplayViewModel decides
        /// which condition rows appear. It ends with the fixed part of the column header row,
        /// without a line break, so the caller can append the data column headers.
        /// </summary>
        protected string GenerateSelectionListHeader(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, string delimiter)
        {
            DisplayViewModel display = new DisplayViewModel(conditions);
            var sb = new StringBuilder();
            sb.Append($"[key.Version]{delimiter}\"");
            if (softwareVersion != null)
            {
                sb.Append(softwareVersion + " / ");
            }
            // The date cell is placed three delimiters after the version, the same layout as the
            // other report headers.
            sb.AppendLine($"{dataVersion}\"{delimiter}{delimiter}{delimiter}{DateTime.Now:dd-MMM-yy}");
            sb.AppendLine();
            sb.AppendLine($"[key.Refrigerant]{delimiter}\"{conditions.RefrigerantNamesWithTempRef}\"");
            
            // The supply frequency row depends only on the display flag, not on the product view.
            if (display.ShowPowerSelection)
            {
                sb.AppendLine($"[key.PowerSupplyFrequency]{delimiter}\"{conditions.PowerFrequency} Hz\"");
            }

            // These six rows list the gas cooler, flash tank and the medium- and low-temperature
            // evaporator inputs. Each null value prints as zero through GetValueOrDefault.
            if (display.ShowCVInputs)
            {
                sb.AppendLine($"[key.CoolGasTemp]{delimiter}\"{conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.AppendLine($"[key.FlashTankTemperature]{delimiter}\"{conditions.InputFlashTankTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.AppendLine($"[key.EvapTempMT]{delimiter}\"{conditions.EvapTempMT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.AppendLine($"[key.EvapCoolingCapacityMT]{delimiter}\"{conditions.EvapCapacityMT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.CapacityUnit}\"");
                sb.AppendLine($"[key.EvapTempLT]{delimiter}\"{conditions.EvapTempLT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.AppendLine($"[key.EvapCoolingCapacityLT]{delimiter}\"{conditions.EvapCapacityLT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.CapacityUnit}\"");
            }

            // All operating-condition rows, the capacity row and the optional loading row are
            // written only when operating conditions are shown. Each group inside is governed by
            // its own display flag.
            if (display.ShowOperatingConditions)
            {
                if (display.ShowEvap)
                {
                    // EvapIsTemp picks an evaporating temperature, with its unit written straight
                    // after the number, over a pressure, with a space before the unit.
                    if (conditions.EvapIsTemp)
                    {
                        sb.AppendLine($"[key.EvaporatingTemperature]{delimiter}\"{conditions.EvaporatingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");    
                    }
                    else
                    {
                        sb.AppendLine($"[key.EvaporatingPressure]{delimiter}\"{conditions.EvaporatingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");    
                    }
                    
                }

                if (display.ShowAmbient)
                {
                    sb.AppendLine($"[key.Ambient]{delimiter}\"{conditions.Ambient.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");    
                }
                

                if (display.ShowCond)
                {
                    // Transcritical conditions show a discharge pressure. Otherwise CondIsTemp
                    // picks temperature or pressure, and ShowFlashTankTempForCond relabels that
                    // same condensing value as a flash tank temperature or pressure.
                    if (display.ShowTranscritOpConds)
                    {
                        sb.AppendLine($"[key.DischargePressure]{delimiter}\"{conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");    
                    }
                    else if (conditions.CondIsTemp)
                    {
                        if (display.ShowFlashTankTempForCond)
                        {
                            sb.AppendLine($"[key.FlashTankTemp]{delimiter}\"{conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                        }
                        else
                        {
                            sb.AppendLine($"[key.CondensingTemperature]{delimiter}\"{conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");    
                        }
                    }                    
                    else
                    {
                        if (display.ShowFlashTankTempForCond)
                        {
                            sb.AppendLine($"[key.FlashTankPressure]{delimiter}\"{conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");
                        }
                        else
                        {
                            sb.AppendLine($"[key.CondensingPressure]{delimiter}\"{conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");                                        
                        }
                    }
                }

                if (display.ShowSuction)
                {
                    if (conditions.UseSgr)
                    {
                        sb.AppendLine($"[key.SuctionReturnTemperature]{delimiter}\"{conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");    
                    }
                    else
                    {
                        // The superheat unit gets a leading space only when it has no degree
                        // entity, the same rule as the subcooling row.
                        sb.AppendLine($"[key.SuctionSuperheat]{delimiter}\"{conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{(conditions.TempDiffUnit.IndexOf("&#176;") > -1 ? "" : " ")}{conditions.TempDiffUnit.Replace("&#176;", "°")}\"");    
                    }
                    
                }


                if (display.ShowLiqOrSubcooling)
                {
                    // In transcritical mode the gas cooler outlet temperature takes the place of
                    // liquid temperature or subcooling.
                    if (display.ShowTranscritOpConds)
	                {
                        sb.AppendLine($"[key.CoolGasTemp]{delimiter}\"{conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
	                }
                    else if (conditions.UseLiq)
                    {
                        sb.AppendLine($"[key.LiquidTemperature]{delimiter}\"{conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                    }
                    else  
                    {
                        sb.AppendLine($"[key.LiquidSubcooling]{delimiter}\"{conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{(conditions.TempDiffUnit.IndexOf("&#176;") > -1 ? "" : " ")}{conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
                    }
                }


                if (display.ShowSystemPressureDrop)
                {
                    // Both labels print SystemPressureDrop; the flag chooses only the wording.
                    if (display.ShowRequiredPressureDrop)
                    {
                        sb.AppendLine($"[key.RequiredPressureDrop]{delimiter}\"{conditions.SystemPressureDrop.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");
                    }
                    else
                    {
                        sb.AppendLine($"[key.SystemPressureDrop]{delimiter}\"{conditions.SystemPressureDrop.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");    
                    }
                    
                }

                if (display.ShowSystemCoolingCapacity)
                {
                    sb.AppendLine($"[key.SystemCoolingCapacity]{delimiter}\"{conditions.SystemCoolingCapacity.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.CapacityUnit}\"");    
                }
                
                
                sb.AppendLine();

                // The capacity label defaults to required capacity. The bypass label takes
                // precedence over the heat reclaim label when both flags are set, and either way
                // the value is Requirement, printed as zero when null.
                string capacityKeyString = "[key.RequiredCapacity]";
                if (display.ShowBypassCoolingCapacity) 
                {
                    capacityKeyString = "[key.BypassCoolingCapacity]";
                }
                else if (display.ShowCapacityHeatReclaim)
                {
                    capacityKeyString = "[key.CapacityHeatReclaim]";
                }

                sb.AppendLine(capacityKeyString + delimiter + "\"" + conditions.Requirement.GetValueOrDefault().ToRoundedString(2, DecimalSeparator) + " " + conditions.CapacityUnit + "\"");    


                if (selectionList.HasLoadingColumn)
                {
                    sb.AppendLine($"[key.PercentLoaded]{delimiter}\"{conditions.PercentLoaded}\"");
                }
            }
            
            sb.AppendLine();

            // The first column label of the list. In the Components view it reads Component when
            // the base model is an oil management part, filter drier, suction accumulator or oil
            // separator, and Valve otherwise, a null BaseModel included.
            if (conditions.View == ProductGroup.Components)
            {
                if ((conditions.BaseModel?.IsOilManagement ?? false) || (conditions.BaseModel?.IsFilterDrier ?? false) || (conditions.BaseModel?.IsSuctionAccumulator ?? false) || conditions.BaseModel?.IsOilSeparator == true)
                {
                    sb.Append("[key.Component]");
                }
                else
                {
                    sb.Append("[key.Valve]");
                }
            }
            else
            {
                // Non-HLR condensing unit lists get two leading columns, unit then compressor,
                // matching the compressor-name cell GenerateSelectionListRow adds for non-HLR rows
                // in the CondensingUnits view.
                if (conditions.IsNonHlrCondensingUnit)
                {
                    sb.Append($"[key.CondensingUnit]{delimiter}");
                }
                // An HLR base model labels its single column as a condensing unit. Every other
                // case labels it Compressor, after the condensing unit column where one was added.
                if(conditions.BaseModel != null && conditions.BaseModel.IsHLR)
                {
                    sb.Append("[key.CondensingUnit]");
                }
                else
                {
                    sb.Append("[key.Compressor]");
                }
                    
            }

            // The optional columns follow in the same order the row writer uses: family,
            // refrigerant, voltage and phase, loading, drive frequency, then speed. Changing the
            // order here without changing the row writer shifts every cell.
            if (conditions.View != ProductGroup.Components && selectionList.HasFamilyColumn)
            {
                sb.Append($"{delimiter}[key.FamilyName]");
            }

            if (selectionList.HasRefrigerantColumn)
            {
                sb.Append($"{delimiter}[key.Refrigerant]");
            }

            if (conditions.View != ProductGroup.Components)
            {
                sb.Append($"{delimiter}[key.MotorNominalVoltageAndPhase]");
                if (selectionList.HasLoadingColumn)
                {
                    sb.Append($"{delimiter}[key.PercentLoaded]");
                }
                if (selectionList.HasSpeedHzColumn)
                {
                    sb.Append($"{delimiter}\"[key.DriveFrequency], {selectionList.SpeedUnitHz}\"");
                }
                if (selectionList.HasSpeedRPMColumn)
                {
                    sb.Append($"{delimiter}\"[key.CompressorSpeed], {selectionList.SpeedUnitRPM}\"");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one list line: the model name with a marker, the optional identity columns, then
        /// the data cells. Every optional column that is turned on writes its delimiter even when
        /// its cell is blank, so rows keep the header's column count.
        /// </summary>
        protected string GenerateSelectionListRow(ProductGroup view, SelectionListItemViewModel row, bool hasFamilyColumn, bool hasLoadingColumn, bool hasSpeedHzColumn, bool hasSpeedRPMColumn, bool multipleRefrigerants, string delimiter, string emptyCell, List<int> rowDataToHide)
        {
            var sb = new StringBuilder();
            string restrictionStr = string.Empty;
            // Only one marker per row, in order of precedence: engineering "*&*", then unofficial
            // "*@*", then the restriction number, such as "*3*".
            // GenerateSelectionListTsvForClipboard later replaces these placeholders with asterisk
            // runs.
            if (row.ErrorCode == SelectBusiness.SelectObjects.ErrorCode.Engineering.ToString())
            {
                restrictionStr = string.Format("*{0}*", '&');
            }
            else if (!row.IsOfficialModel)
            {
                restrictionStr = string.Format("*{0}*", '@');
            }
            else if (row.HasRestriction)
            {
                restrictionStr = string.Format("*{0}*", (int)row.RestrictionType);
            }
            sb.Append(row.BaseModelName + restrictionStr);

            if (view == ProductGroup.CondensingUnits && !row.IsHLR)
            {
                sb.Append(delimiter);
                sb.Append("\"");
                sb.Append(row.CompressorName);
                sb.Append("\"");
            }

            if (view != ProductGroup.Components && hasFamilyColumn)
            {
                sb.Append(delimiter);
                sb.Append("\"");
                sb.Append(row.FamilyNameKey);
                sb.Append("\"");
            }

            if (multipleRefrigerants)
            {
                sb.Append(delimiter);
                sb.Append("\"");
                sb.Append(row.RefrigerantName);
                sb.Append("\"");
            }

            if (view != ProductGroup.Components)
            {
                sb.Append(delimiter);
                sb.Append("\"");
                sb.Append(row.VoltageAndPhase);
                sb.Append("\"");

                // Non-digital rows leave the loading cell blank, and rows that are not variable
                // speed leave both speed cells blank, but the delimiter is still written.
                if (hasLoadingColumn)
                {
                    sb.Append(delimiter);
                    if (row.IsDigital)
                    {
                        sb.Append("\"");
                        sb.Append(row.Loading);
                        sb.Append("\"");
                    }
                }

                if (hasSpeedHzColumn)
                {
                    sb.Append(delimiter);
                    if (row.IsVariableSpeed)
                    {
                        sb.Append("\"");
                        sb.Append(row.DriveFreq);
                        sb.Append("\"");
                    }
                }

                if (hasSpeedRPMColumn)
                {
                    sb.Append(delimiter);
                    if (row.IsVariableSpeed)
                    {
                        sb.Append("\"");
                        sb.Append(row.SpeedRPM);
                        sb.Append("\"");
                    }
                }
            }

            // i counts every RowData cell, hidden ones included, so it lines up with the
            // DataColumnHeaders indexes recorded as hidden.
            var i = 0;
            if (rowDataToHide == null)
            {
                // A null hide list, as the clipboard method passes, means every cell is written.
                rowDataToHide = new List<int>();
            }
            foreach (var cell in row.RowData)
            {
                if (rowDataToHide.IndexOf(i) == -1)
                {
                    sb.Append(delimiter);
                    sb.Append("\"");
                    if (string.IsNullOrWhiteSpace(cell))
                    {
                        // A null or whitespace cell becomes emptyCell inside the quotes, which is
                        // "" in the CSV list and "-" in the clipboard list.
                        sb.Append(emptyCell);
                    }
                    else if (IsDisplayedAsFraction(cell))
                    {
                        // A fraction-like cell is written as a formula with doubled quotes. "1/2"
                        // becomes "=""1/2""", which a spreadsheet reads as the text formula ="1/2"
                        // instead of turning it into a date.
                        sb.Append("=\"\"" + cell + "\"\"");
                    }
                    else
                    {
                        sb.Append(cell);
                    }

                    sb.Append("\"");
                }
                i++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the lines as a list rather than one string, so a caller can write a large frame
        /// in chunks. rowCounter is passed by reference, so numbering carries on across calls, and
        /// headers are added only when includeHeaders asks for them.
        /// </summary>
        public List<string> GenerateDataFrameTableReport(DataFrameTableViewModel dataFrameTable, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, bool includeHeaders, ref int rowCounter)
        {
            var rows = new List<string>();
            if (includeHeaders)
            {
                rows.Add(GenerateDataFrameTableColumnHeader(dataFrameTable.PerformanceHeaders, conditions, CsvDelimiter, dataVersion, softwareVersion, conditions.View).ToString());
            }

            foreach (var row in dataFrameTable.DataFrameTableRow)
            {
                rows.Add(GenerateDataFrameTableRow(ref rowCounter, row, CsvDelimiter, conditions.View));
                // row.Clear() runs only after the row's text has been added, so the generated line
                // is unaffected by whatever Clear releases.
                row.Clear();
            }

            return rows;
        }

        /// <summary>
        /// Builds the version line and the column header row for data-frame exports. The fixed
        /// columns, the per-parameter headers and the condensing-unit extras must match
        /// GenerateDataFrameTableRow cell for cell. A null header list returns an empty builder.
        /// </summary>
        protected StringBuilder GenerateDataFrameTableColumnHeader(List<Models.DataFramePerfHeader> paramHeaders, ConditionsSettingsViewModel conditions, string delimiter, string dataVersion, string softwareVersion, ProductGroup view)
        {
            if (paramHeaders != null)
            {
                var sb = new StringBuilder();
                // The version line uses the instance's CsvDelimiter, while the column row below
                // uses the delimiter argument; the exports pass the same value for both.
                sb.Append($"[key.Version]{CsvDelimiter}\"");
                if (softwareVersion != null)
                {
                    sb.Append(softwareVersion + " / ");
                }
                sb.AppendLine($"{dataVersion}\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{DateTime.Now:dd-MMM-yy}");
                sb.AppendLine();

                // The leading delimiter heads the running row-number column that
                // GenerateDataFrameTableRow writes first.
                sb.Append(delimiter);
                sb.Append("[key.ModelID]");
                sb.Append(delimiter);
                sb.Append("[key.ModelName]");
                sb.Append(delimiter);
                sb.Append("[key.Refrigerant]");
                sb.Append(delimiter);
                sb.Append("[key.PowerSupply]");
                sb.Append(delimiter);
                // The unit sits in the same quoted cell as its label after an embedded delimiter,
                // so "[key.SuctionGasReturnTemp], °C" stays one header cell.
                sb.Append($"\"[key.SuctionGasReturnTemp]{delimiter} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.Append(delimiter);
                sb.Append("[key.SubCooling]");
                sb.Append(delimiter);
                sb.Append("[key.TempReference]");
                sb.Append(delimiter);
                sb.Append("[key.CompSpeed1sOrHz]");
                sb.Append(delimiter);
                sb.Append("[key.Load]");
                sb.Append(delimiter);
                sb.Append($"\"[key.EvaporatingTemperature]{delimiter} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.Append(delimiter);
                sb.Append($"\"[key.CondensingTemperature]{delimiter} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                sb.Append(delimiter);
                sb.Append($"\"[key.DischargePressure]{delimiter} {conditions.PressureUnit.Replace("&#176;", "°")}\"");
                // Condensing units get an ambient column where other views get a gas cooler
                // temperature column, matching the row writer's branch.
                if (view == ProductGroup.CondensingUnits)
                {
                    sb.Append(delimiter);
                    sb.Append($"\"[key.Ambient]{delimiter} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                }
                else
                {
                    sb.Append(delimiter);
                    sb.Append($"\"[key.CoolGasTemp]{delimiter} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                }

                foreach (var header in paramHeaders)
                {
                    sb.Append(delimiter);
                    sb.Append("\"");
                    // A blank unit leaves the name alone; otherwise a delimiter, a space and the
                    // unit are added inside the quotes. header.Unit must not be null because it is
                    // trimmed.
                    sb.Append(header.Name + (string.IsNullOrEmpty(header.Unit.Trim()) ? "" : (delimiter + " " + header.Unit).Replace("&#176;", "°")));
                    sb.Append("\"");
                }
                if (view == ProductGroup.CondensingUnits)
                {
                    sb.Append(delimiter);
                    sb.AppendFormat("[key.TechDataSEPR_COP_LT]");
                    sb.Append(delimiter);
                    sb.AppendFormat("[key.TechDataSEPR_COP_MT]");
                    sb.Append(delimiter);
                    sb.AppendFormat("[key.TechDataSEPR_COP_TEMPREF]");
                }
                return sb;
            }
            return new StringBuilder();
        }

        /// <summary>
        /// Writes one line per inner-table operating point. Model-level fields repeat on each line,
        /// and currentRow is incremented per line so numbering runs across all rows and calls.
        /// Missing numbers print "N/A".
        /// </summary>
        protected string GenerateDataFrameTableRow(ref int currentRow, DataFrameTableRowViewModel row, string delimiter, ProductGroup view)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < row.InnerTable.Count; i++)
            {
                var sr = new StringBuilder();

                sr.Append(currentRow);
                sr.Append(delimiter);
                sr.Append(row.Index);
                sr.Append(delimiter);
                sr.Append(row.Name);
                sr.Append(delimiter);
                sr.Append(row.RefName);
                sr.Append(delimiter);
                sr.Append(row.PowerSupply);
                sr.Append(delimiter);
              
                sr.Append(row.InnerTable[i].SuctionGasReturn.HasValue ? row.InnerTable[i].SuctionGasReturn.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                sr.Append(delimiter);
                // Compressors take one subcooling for the whole row, and condensing units take it
                // per operating point. Other views write an empty cell but keep the delimiter.
                if (view == ProductGroup.Compressors)
                {
                    sr.Append(row.SubCooling.HasValue ? row.SubCooling.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                }
                else if (view == ProductGroup.CondensingUnits)
                {
                    sr.Append(row.InnerTable[i].SubCooling.HasValue ? row.InnerTable[i].SubCooling.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                }
                sr.Append(delimiter);
                // Writes fixed English text for the temperature reference rather than a "[key.]"
                // placeholder.
                sr.Append(row.UseMidPoint ? "Arith. Mean" : "Dew Point");
                sr.Append(delimiter);
                sr.Append(row.SpeedHz.HasValue ? row.SpeedHz.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                sr.Append(delimiter);
                sr.Append(row.Load.ToRoundedString(2, DecimalSeparator));
                sr.Append(delimiter);
                sr.Append(row.InnerTable[i].EvapTemp.HasValue ? row.InnerTable[i].EvapTemp.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                sr.Append(delimiter);
                sr.Append(row.InnerTable[i].CondTemp.HasValue ? row.InnerTable[i].CondTemp.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                sr.Append(delimiter);
                sr.Append(row.InnerTable[i].DischPress.HasValue ? row.InnerTable[i].DischPress.Value.ToRoundedString(2, DecimalSeparator) : "N/A");

                if (view == ProductGroup.CondensingUnits)
                {
                    sr.Append(delimiter);
                    sr.Append(row.InnerTable[i].Ambient.HasValue ? row.InnerTable[i].Ambient.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                }
                else
                {
                    sr.Append(delimiter);
                    sr.Append(row.InnerTable[i].CoolGasTemp.HasValue ? row.InnerTable[i].CoolGasTemp.Value.ToRoundedString(2, DecimalSeparator) : "N/A");
                }

                foreach (double? cell in row.InnerTable[i].PerformanceData)
                {
                    sr.Append(delimiter);
                    sr.Append("\"");
                    // Performance values are rounded without DecimalSeparator and kept in quotes;
                    // the condensing-unit SEPR/COP cells below are not quoted.
                    sr.Append(cell.HasValue ? cell.Value.ToRoundedString(2) : "N/A");
                    sr.Append("\"");
                }
                if (view == ProductGroup.CondensingUnits)
                {
                    sr.Append(delimiter);
                    sr.Append(row.SEPR_COP_LT.HasValue ? row.SEPR_COP_LT.Value.ToRoundedString(2) : "N/A");
                    sr.Append(delimiter);
                    sr.Append(row.SEPR_COP_MT.HasValue ? row.SEPR_COP_MT.Value.ToRoundedString(2) : "N/A");
                    sr.Append(delimiter);
                    sr.Append(row.SEPR_COP_TempRef);
                }
                sb.AppendLine(sr.ToString());
                currentRow++;
            }
            // TrimEnd strips the final line break, and any trailing whitespace, so each list entry
            // ends without a break. Entries with several operating points still hold inner breaks.
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// csv report
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        public string GeneratePackSelectionResult(PackViewModel pack, ConditionsSettingsViewModel conditions, string dataVersion)
        {
            // Passes a null software version, so the version cell shows only dataVersion.
            return GeneratePackSelectionResult(pack, conditions, dataVersion, null);
        }

        /// <summary>
        /// csv report
        /// </summary>
        /// <param name="pack"></param>
        /// <returns></returns>
        public string GeneratePackSelectionResult(PackViewModel pack, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion)
        {
            // Writes the pack's conditions, a model table whose optional columns depend on how the
            // pack's models differ, a total capacity row, and the footnotes. An empty pack returns
            // an empty string at once.
            var sb = new StringBuilder();
            if (pack.ModelsInPack.Count == 0)
            {
                return sb.ToString();
            }

            // These pack-wide flags decide which optional columns exist. Every model row must test
            // the same flags so its cells line up with the header.
            var containsMixedRefrigerants = pack.ContainsMixedRefrigerantsForModelsInPack;
            var isVariableSpeed = pack.ContainsVariableSpeedAndNonVariableSpeed;
            var containsDigitalAndNonDigital = pack.ContainsDigitalAndNonDigital;
            var containsSycnVariableSpeed = pack.ContainsSynchronousVariableSpeed;
            var containsAsyncVariableSpeed = pack.ContainsAsynchronousVariableSpeed;

            var tableHeader = "";
            var rowStr = "";
            var noInfo = "N/A";

            sb.Append($"[key.Version]{CsvDelimiter}\"");
            if (softwareVersion != null)
            {
                sb.Append(softwareVersion + " / ");
            }
            sb.AppendLine(dataVersion + "\"");
            sb.AppendLine();
            if (!containsMixedRefrigerants)
            {
                // With a single refrigerant, its name and temperature reference go in the header.
                // A mixed pack gets a refrigerant column instead.
                sb.AppendLine($"[key.Refrigerant]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{(conditions.PrimaryRefrigerant != null ? conditions.PrimaryRefrigerant.Name :string.Empty)}{(conditions.UseMidPoint ? " [key.MidPointTemp]" : " [key.DewPoint]")}\"");
            }
            sb.AppendLine($"[key.PowerSupply]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{(conditions.DefaultPowerSupplyName ?? "?")}\"");
            sb.AppendLine($"[key.EvaporatingTemperature]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.EvaporatingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
            // A supercritical selection swaps condensing temperature for discharge pressure here,
            // and subcooling for gas cooler temperature below.
            if (pack.HasSupercriticalSelected)
            {
                sb.AppendLine($"[key.DischargePressure]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.DischargePressure.ToRoundedString(2, DecimalSeparator)} {conditions.PressureUnit}\"");
            }
            else
            {
                sb.AppendLine($"[key.CondensingTemp]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            if (conditions.UseSgr)
            {
                sb.AppendLine($"[key.SuctionReturnTemperature]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            else
            {
                sb.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
            }

            if (pack.HasSupercriticalSelected)
            {
                sb.AppendLine($"[key.CoolGasTemperature]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            else
            {
                sb.AppendLine($"[key.LiquidSubcooling]{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}\"{conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)} {conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
            }

            //model list
            sb.AppendLine();

            tableHeader += "[key.Model]";
            if (containsMixedRefrigerants)
            {
                tableHeader += CsvDelimiter + "[key.Refrigerant]";
            }
            // Speed columns appear when the pack mixes variable- and fixed-speed models, or holds
            // both synchronous and asynchronous variable-speed ones. Within that, only the kinds
            // actually present get a column.
            if (isVariableSpeed || (containsSycnVariableSpeed && containsAsyncVariableSpeed))
            {
                if (containsAsyncVariableSpeed)
                {
                    tableHeader += $"{CsvDelimiter}\"[key.DriveFrequency]{CsvDelimiter} Hz\"";
                }
                if (containsSycnVariableSpeed)
                {
                    tableHeader += $"{CsvDelimiter}\"[key.CompressorSpeed]{CsvDelimiter} 1/min\"";
                }
            }
            if (containsDigitalAndNonDigital)
            {
                tableHeader += $"{CsvDelimiter}\"[key.Load]{CsvDelimiter} %\"";
            }
            // Quantity, capacity and total always close the header. Capacity and total carry the
            // unit inside their quoted label cells.
            tableHeader += $"{CsvDelimiter}[key.Quantity]{CsvDelimiter}\"[key.Capacity]{CsvDelimiter} {conditions.CapacityUnit} \"{CsvDelimiter}\"[key.Total]{CsvDelimiter} {conditions.CapacityUnit}\"";

            sb.AppendLine(tableHeader);

            double totalCapacity = 0;
            string extraColumns = "";
            // The index of a code in this list fixes its marker: the code at index 0 gets "*", at
            // index 1 "**", and so on. The footnotes below walk the same list.
            List<int> restrictionCodes = pack.GetRestrictionCodesInModel;
            int restrictionCount = restrictionCodes.Count;
            string restrictionNotation = string.Empty;
            // Unofficial models get one more asterisk than the number of restriction codes, so
            // with two codes they are marked "***". That matches the unofficial footnote written
            // after the two restriction notes.
            string unofficialModelNotation = GenerateLegendIndicator(restrictionCount + 1);
            foreach (var model in pack.ModelsInPack)
            {
                restrictionNotation = string.Empty;
                // An unofficial model takes the unofficial marker even when it also has a
                // restriction code.
                if (!model.IsOfficialModel)
                {
                    restrictionNotation = unofficialModelNotation;
                }
                else if (model.RestrictionCode > 0)
                {
                    // The marker's asterisk count is the place of the code's footnote below.
                    restrictionNotation = GenerateLegendIndicator(restrictionCodes.IndexOf(model.RestrictionCode) + 1);
                }

                rowStr = model.Name + restrictionNotation;

                extraColumns = "";

                if (containsMixedRefrigerants)
                {
                    rowStr += $"{CsvDelimiter}" + model.Refrigerant;
                    extraColumns += CsvDelimiter;
                }

                if (isVariableSpeed || (containsSycnVariableSpeed && containsAsyncVariableSpeed))
                {
                    if (model.IsVariableSpeed)
                    {
                        if (containsSycnVariableSpeed && containsAsyncVariableSpeed)
                        {
                            // When both drive kinds are present, the Hz column holds SpeedHz times
                            // PolePairs for synchronous models, so 50 with 3 pole pairs prints
                            // 150, and SpeedHz for asynchronous ones. RPM follows in the second
                            // column.
                            rowStr += $"{CsvDelimiter}{(model.IsSynchronous ? model.SpeedHz * model.PolePairs : model.SpeedHz)}";
                            rowStr += $"{CsvDelimiter}{model.SpeedRPM}";
                        }
                        else if (containsAsyncVariableSpeed)
                        {
                            rowStr += $"{CsvDelimiter}{model.SpeedHz}";
                        }
                        else if (containsSycnVariableSpeed)
                        {
                            rowStr += $"{CsvDelimiter}{model.SpeedRPM}";
                        }
                    }
                    else
                    {
                        // Fixed-speed models fill the speed columns with "N/A", twice when both
                        // speed columns exist.
                        rowStr += $"{CsvDelimiter}{noInfo}{(containsSycnVariableSpeed && containsAsyncVariableSpeed ? CsvDelimiter + noInfo : "")}";
                    }
                    // extraColumns gathers one delimiter per optional column, so the total row can
                    // be shifted by the same number of cells.
                    extraColumns += CsvDelimiter;
                }

                if (containsDigitalAndNonDigital)
                {
                    if (model.IsDigital)
                    {
                        rowStr += $"{CsvDelimiter}{conditions.PercentLoaded}";
                    }
                    else
                    {
                        rowStr += $"{CsvDelimiter}{noInfo}";
                    }
                    extraColumns += CsvDelimiter;
                }

                // Quantity, capacity and total are printed through interpolation with the current
                // culture, not DecimalSeparator. Only TotalCapacity feeds the pack total.
                rowStr += $"{CsvDelimiter}{model.NumberInPack}{CsvDelimiter}{model.Capacity}{CsvDelimiter}{model.TotalCapacity}";
                totalCapacity += model.TotalCapacity;

                sb.AppendLine(rowStr);
            }

            sb.AppendLine();
            // The label is shifted by the optional columns and then followed by three delimiters.
            // With k extra columns the label sits in column k, the model column's place, and the
            // total lands in column k+3, under the Total header.
            sb.AppendLine($"{extraColumns}\"[key.TotalPackageCapacity]{CsvDelimiter} {conditions.CapacityUnit}:\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{totalCapacity}");

            sb.AppendLine();

            #region footnote

            sb.AppendLine();
            // Restriction notes are written in list order with "*", "**" and so on. After the loop
            // restrictionNotation is one asterisk longer than the code count, the same run the
            // unofficial rows received.
            restrictionNotation = GenerateLegendIndicator(1);
            foreach (var code in restrictionCodes)
            {
                sb.AppendLine($"\"{restrictionNotation}[key.Restriction{code}_popup]\"");
                restrictionNotation = GenerateLegendIndicator(restrictionNotation.Length + 1);
            }

            if (pack.ContainsUnofficialModel)
            {
                sb.AppendLine("\"" + restrictionNotation + "[key.PrelimAndUnofficialData_popup]\"");
            }
            #endregion
            return sb.ToString();
        }

        public string GenerateLegendIndicator(int numberOfAsterisk)
        {
            // Returns a run of the given number of asterisks, so 3 gives "***" and 0 gives an
            // empty string. A negative count makes Enumerable.Repeat throw
            // ArgumentOutOfRangeException.
            return string.Join("", Enumerable.Repeat("*", numberOfAsterisk));
        }

        public string GenerateSuperscript(int number)
        {
            // Maps each decimal digit to its superscript form by position, so 3 gives "³" and 10
            // gives "¹⁰". Numbers below 1 or above 10 come back as plain digits.
            string superscriptDigits = "⁰¹²³⁴⁵⁶⁷⁸⁹";
            if (number < 1 || number > 10)
            {
                return number + string.Empty;
            }

            return new string(number.ToString().Select(x => superscriptDigits[x - '0']).ToArray());
        }

        /// <summary>
        /// Writes a short header with version, date, refrigerant names and power supply. Unlike the
        /// other headers, the cell after the version label is split by a literal comma, not
        /// CsvDelimiter.
        /// </summary>
        protected string GenerateReportHeaderCsv(ConditionsSettingsViewModel conditions, string dataVersion)
        {
            var strCsv = new StringBuilder();
            strCsv.AppendLine();
            strCsv.AppendLine($"[key.Version],\"{dataVersion}\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{DateTime.Now.ToString("dd-MMM-yy")}");
            strCsv.AppendLine();
            strCsv.AppendLine($"[key.Refrigerant]{CsvDelimiter}\"{conditions.RefrigerantNames}\"");
            strCsv.AppendLine($"[key.PowerSupply]{CsvDelimiter}\"{(conditions.DefaultPowerSupplyName ?? "?")}\"");

            return strCsv.ToString();
        }

        /// <summary>
        /// Writes one table: a column header row, then each data row through GenerateTableRowCsv,
        /// with the table title placed on a single row, and finally the warning characters swapped
        /// for asterisk runs numbered from "*".
        /// </summary>
        protected string GenerateTableCsv(TableViewModel table)
        {
            var strCsv = new StringBuilder();
            
            // Two leading delimiters in all, this one plus the first one in the loop, leave the
            // title column and the row header column empty above the data.
            strCsv.Append(CsvDelimiter);
            foreach (var item in table.ColumnHeaders)
            {
                strCsv.Append(CsvDelimiter);
                strCsv.Append("\"");
                strCsv.Append(item.Replace("&#176;", "°"));
                strCsv.Append("\"");
            }
            strCsv.AppendLine();

            // The title goes on the fourth row, index 3, or at index Count / 2 for tables with
            // fewer than six rows. For example, 4 rows put it at index 2 and 1 row at index 0; all
            // other rows get an empty title cell.
            var numberOfRowsBeforeUnCheckedLimit = 3;
            if (table.RowData.Count < 6)
            {
                numberOfRowsBeforeUnCheckedLimit = table.RowData.Count / 2;
            }

            for (var rowIndex = 0; rowIndex < table.RowData.Count; rowIndex++)
            {

                // A transcritical header row gets an extra "Tgc" line just before it, in the row
                // header column, except in condensing unit tables.
                if(table.RowData[rowIndex].IsTranscritHeader && table.TableType != ProductClass.CondUnit)
                {
                    strCsv.AppendLine(CsvDelimiter + "Tgc");
                }
                var tableRowTitle = "";
                if (rowIndex == numberOfRowsBeforeUnCheckedLimit)
                {
                    // The comma appears only when ViewParameter isn't "Current" and the unit isn't
                    // blank. So "Capacity" with "kW" gives "[key.Capacity], kW", while a Current
                    // table gives "[key.Capacity] kW".
                    tableRowTitle = string.Format("[key.{0}]{2} {1}", table.DisplayName, table.Unit, (!table.ViewParameter.Equals("Current") && !string.IsNullOrEmpty(table.Unit.Trim()) ? "," : "")).Replace("&#176;", "°");
                }
                strCsv.AppendLine(GenerateTableRowCsv(table.RowData[rowIndex], tableRowTitle));
            }

            var legendStr = GenerateLegendIndicator(1);
            // Each warning character found anywhere in this table's text, headers included, is
            // replaced by the next asterisk run in enum order. The first one found becomes "*" and
            // the next "**".
            foreach (WarningIndicator code in Enum.GetValues(typeof(WarningIndicator)))
            {
                string strTemp = string.Format("{0}", (char)code);
                if (strCsv.ToString().Contains(strTemp))
                {
                    strCsv = strCsv.Replace(strTemp, legendStr);
                    legendStr = GenerateLegendIndicator(legendStr.Length + 1);
                }
            }

            return strCsv.ToString();
        }

        /// <summary>
        /// Writes a row-title cell, unless showRowTitle is false, then the row header and one
        /// quoted cell per value. CellContentCanBeShown and ErrorValues are read by the same index
        /// as RowValues, so both need at least as many entries.
        /// </summary>
        protected string GenerateTableRowCsv(TableRowViewModel row, string rowTitle, bool showRowTitle = true)
        {
            var strCsv = new StringBuilder();
            if (showRowTitle)
            {
                strCsv.Append("\"");
                strCsv.Append(rowTitle);
                strCsv.Append($"\"{CsvDelimiter}");
            }
            strCsv.Append("\"");
            strCsv.Append(row.Header);
            strCsv.Append("\"");

            var valueIndex = 0;
            foreach (var value in row.RowValues)
            {
                strCsv.Append($"{CsvDelimiter}\"");
                // The post-increment moves valueIndex on, so ErrorValues is read at valueIndex -
                // 1, the same position as this value.
                if (row.CellContentCanBeShown[valueIndex++])
                {
                    string errorStr = "";
                    if (row.ErrorValues[valueIndex-1].Equals(SelectBusiness.SelectObjects.ErrorCode.Engineering.ToString()))
                    {
                        // An engineering error adds a bare "&" after the value.
                        // GenerateMultiTablesReportCsv later turns every "&" into a single
                        // asterisk when engineering points exist.
                        errorStr = string.Format("{0}", '&');
                    }
                    strCsv.Append(value + errorStr);
                }
                else
                {
                    // A value that may not be shown still writes its quotes and delimiter, so
                    // later cells keep their columns.
                    strCsv.Append(string.Empty);
                }
                strCsv.Append("\"");
            }

            return strCsv.ToString();
        }

        public string GenerateMultiTablesReportCsv(List<TablesViewModel> tables, ConditionsSettingsViewModel conditions, List<BaseModelViewModel> models, string dataVersion)
        {
            return this.GenerateMultiTablesReportCsv(tables, conditions, models, dataVersion, null);
        }

        /// <summary>
        /// Puts several models' table sets side by side. For each table index, it builds header
        /// pairs per model and calls GenerateMultiTableCsv, then writes restriction, unofficial and
        /// engineering footnotes and converts the asterisk legends to bracketed superscripts.
        /// </summary>
        public string GenerateMultiTablesReportCsv(List<TablesViewModel> tables, ConditionsSettingsViewModel conditions, List<BaseModelViewModel> models, string dataVersion, string softwareVersion)
        {
            var strCsv = new StringBuilder();
            strCsv.AppendLine();

            strCsv.Append("[key.Version]" + CsvDelimiter + "\"");
            if (softwareVersion != null)
            {
                strCsv.Append(softwareVersion + " / ");
            }
            strCsv.AppendLine($"{dataVersion}\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{DateTime.Now.ToString("dd-MMM-yy")}");
            strCsv.AppendLine();

            if (conditions.UseSgr)
            {
                strCsv.AppendLine($"[key.SuctionReturnTemperature]{CsvDelimiter}{CsvDelimiter}\"{conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
            }
            else
            {
                strCsv.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}{CsvDelimiter}\"{conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
            }

            // Only the compressor view writes a liquid row. When every table set is transcritical,
            // subcooling is fixed to the text "0.0" and a transcritical note follows.
            if (conditions.View == ProductGroup.Compressors)
            {
                if (conditions.UseLiq)
                {
                    strCsv.AppendLine($"[key.LiquidTemperature]{CsvDelimiter}{CsvDelimiter}\"{conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{conditions.TemperatureUnit.Replace("&#176;", "°")}\"");
                }
                else if (tables.Count(a => a.HasTranscriticalTable) == tables.Count)
                {
                    strCsv.AppendLine($"[key.LiquidSubcooling]{CsvDelimiter}{CsvDelimiter}\"{"0.0"}{(conditions.TempDiffUnit.IndexOf("&#176;") > -1 ? "" : " ")}{conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
                    strCsv.AppendLine("[key.TranscriticalDataTable]");
                }
                else
                {
                    strCsv.AppendLine($"[key.LiquidSubcooling]{CsvDelimiter}{CsvDelimiter}\"{conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator)}{(conditions.TempDiffUnit.IndexOf("&#176;") > -1 ? "" : " ")}{conditions.TempDiffUnit.Replace("&#176;", "°")}\"");
                }

                strCsv.AppendLine();
            }
            strCsv.AppendLine();

            // tables must be non-empty, since Max throws on an empty list. Every TablesViewModel
            // needs at least count tables, since Tables[i] is read for each i below the largest
            // count.
            int count = tables.Max(a => a.Tables.Count);
            int i = 0;
            List<int> restrictions = new List<int>();
            bool hasRestrictions = false;
            bool hasEngineeringPoints = false;

            for (; i < count; i++)
            {
                List<TableViewModel> displayTables = new List<TableViewModel>();
                string displayedTitle = string.Empty;
                List<Dictionary<string, string>> coll = new List<Dictionary<string, string>>();

                for (int j = 0; j < tables.Count; j++)
                {
                    var headerCollection = new Dictionary<string, string>();
                    var table = tables[j].Tables[i];
                    // Any TablesViewModel with engineering points sets it, so the engineering
                    // warning footnote is written.
                    hasEngineeringPoints |= tables[j].HasEngineeringPoints;
                    var model = string.Empty;
                    var unit = string.Empty;
                    // Model tables, and sets beyond the models list that aren't comparisons,
                    // differ: the latter get an empty header collection. A model table contributes
                    // its title, name with markers, refrigerant and power supply.
                    if (j < models.Count && !tables[j].IsForOutputComparison)
                    {
                        displayedTitle = table.DisplayName;
                        if (table.HasRestriction)
                        {
                            // The restriction code goes into the header key as "*7* " and is
                            // recorded once in restrictions. GenerateMultiTableCsv replaces it
                            // with asterisks in ascending code order.
                            unit += string.Format("*{0}* ", table.RestrictionCode);
                            if (!restrictions.Contains(table.RestrictionCode))
                            {
                                restrictions.Add(table.RestrictionCode);
                            }
                        }

                        if (!models[j].IsOfficialModel)
                        {
                            unit += string.Format("*{0}*", '@');
                        }

                        model = string.Format("[key.{0}]{2} {1}", displayedTitle, table.Unit, (!table.ViewParameter.Equals("Current") && !string.IsNullOrEmpty(table.Unit.Trim()) ? "," : "")).Replace("&#176;", "°");
                        // These three keys, in this order, become the header rows
                        // GenerateMultiTableCsv writes for this model. The model's key carries its
                        // markers and its value is the table title text.
                        headerCollection.Add(Convert.ToString(models[j].Name) + " " + unit, model);
                        headerCollection.Add("[key.Refrigerant]", models[j].Refrigerant.Name);
                        headerCollection.Add("[key.PowerSupply]", models[j].PowerSupplyName);
                    }
                    else if (tables[j].IsForOutputComparison)
                    {
                        // A comparison table reuses the title set by the most recent model table
                        // in this pass, mapping "CurrentAt" to the Current name. If it is the
                        // first table in the pass, the title is empty.
                        if (displayedTitle.Equals("CurrentAt"))
                        {
                            displayedTitle = Params.Current.ToString();
                        }
                        headerCollection.Add($"[key.{displayedTitle}] [key.Difference], %", string.Empty);
                        foreach (var m in tables[j].ComparedModels)
                        {
                            // A model name already used as a key gets a trailing space, because
                            // Dictionary.Add throws on a duplicate key.
                            headerCollection.Add(headerCollection.ContainsKey(m) ? m + " " : m, string.Empty);
                        }
                    }

                    displayTables.Add(table);
                    coll.Add(headerCollection);
                }
                // restrictions grows across all table indexes and is sorted before each call. The
                // footnote loop below walks the same list in that order.
                restrictions.Sort();
                strCsv.AppendLine(GenerateMultiTableCsv(displayTables, coll, restrictions?.ToArray()));
                strCsv.AppendLine();
            }

            #region footnote
            strCsv.AppendLine();
            strCsv.AppendLine();
            var legendStr = GenerateLegendIndicator(1);
            foreach (var footnote in restrictions)
            {
                strCsv.AppendLine($"\"{legendStr}[key.Restriction{footnote}_popup]\"");
                legendStr = GenerateLegendIndicator(legendStr.Length + 1);
                hasRestrictions = true;
            }

            // Any unofficial model adds the preliminary-data note, using the next asterisk run
            // after the restriction notes.
            if (models.Count(m => !m.IsOfficialModel) > 0)
            {
                strCsv.AppendLine("\"" + legendStr + "[key.PrelimAndUnofficialData_popup]\"");
                hasRestrictions = true;
            }

            if (hasRestrictions)
            {
                // Runs from six asterisks down to one, so longer runs are replaced before shorter
                // ones can match inside them. For example, "***" becomes "⁽³⁾", and "******" is
                // handled whole rather than as two "***".
                for (int idx = 5; idx >= 0; idx--)
                {
                    strCsv = strCsv.Replace(GenerateLegendIndicator(idx + 1), "⁽" + this.GenerateSuperscript(idx+1) + "⁾");
                }                
            }

            legendStr = GenerateLegendIndicator(1);

            if (hasEngineeringPoints)
            {
                // This runs after the superscript step, so the "*" written for each engineering
                // "&" stays a plain asterisk and pairs with the single-asterisk note below.
                strCsv = strCsv.Replace('&'.ToString(), legendStr);
                strCsv.AppendLine("\"" + legendStr + "[key.Warning_OpPointOutsideReleasedLimitEng]\"");
            }
            #endregion

            return strCsv.ToString();
        }

        /// <summary>
        /// Lays tables side by side: header key/value rows from each collection, then every table's
        /// column headers, then rows merged by index, with each table's block followed by two
        /// delimiters. Restriction and warning placeholders are replaced once the header text
        /// exists.
        /// </summary>
        protected string GenerateMultiTableCsv(List<TableViewModel> tables, List<Dictionary<string, string>> headerCollection, int[] restrictionCodes)
        {
            var strCsv = new StringBuilder();
            // All three maxima throw on empty input, so callers must pass at least one table and
            // one header collection.
            int maxColumnHeaderCount = tables.Max(a => a.ColumnHeaders.Count);
            int maxTableRowlength = tables.Max(a => a.RowData.Count);
            int longestHeaderCount = headerCollection.Max(a=> a.Count);
            for (int j = 0; j < longestHeaderCount; j++)
            {
                strCsv.Append(CsvDelimiter);
                foreach (var header in headerCollection)
                {
                    if (j < header.Count)
                    {
                        // ElementAt reads the dictionary in enumeration order, which is how the
                        // key/value rows come out in the order GenerateMultiTablesReportCsv added
                        // them.
                        strCsv.Append("\"");
                        strCsv.Append(header.ElementAt(j).Key);
                        strCsv.Append("\"");
                        strCsv.Append($"{CsvDelimiter}{CsvDelimiter}");
                        strCsv.Append("\"");
                        strCsv.Append(header.ElementAt(j).Value);
                        strCsv.Append("\"");
                    }
                    else
                    {
                        // A collection with fewer rows writes four bare delimiters in place of the
                        // key/value pair it lacks.
                        strCsv.Append($"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}");
                    }
                    // extra delimiters to fit rest of tables
                    for (int s = 0; s < maxColumnHeaderCount; s++)
                    {
                        strCsv.Append(CsvDelimiter);
                    }
                }
                strCsv.AppendLine();
            }
            strCsv.AppendLine();

            foreach (var table in tables)
            {
                foreach (var item in table.ColumnHeaders)
                {
                    strCsv.Append(CsvDelimiter);
                    strCsv.Append("\"");
                    strCsv.Append(item.Replace("&#176;", "°"));
                    strCsv.Append("\"");
                }
                // The two delimiters after each table's headers match the two written after each
                // table's row cells below, keeping tables apart by the same gap.
                strCsv.Append($"{CsvDelimiter}{CsvDelimiter}");
            }
            strCsv.AppendLine();

           // Sorting ties marker length to code order, so the smallest code gets "*", matching the
           // footnotes the caller writes from its sorted list.
           Array.Sort(restrictionCodes);
           var legend = GenerateLegendIndicator(1);
            
            foreach (int i in restrictionCodes)
            {
                // Replaces placeholders such as "*7*" in the header text with the legend for that
                // code.
                strCsv = strCsv.Replace(string.Format("*{0}*", i), legend);
                legend = GenerateLegendIndicator(legend.Length + 1);
            }

            //replace engineering key
            foreach (WarningIndicator code in Enum.GetValues(typeof(WarningIndicator)))
            {
                var tempStr = string.Format("*{0}*", (char)code);
                if (strCsv.ToString().Contains(tempStr))
                {
                    // Warning markers in "*c*" form continue the numbering after the restriction
                    // codes.
                    strCsv = strCsv.Replace(tempStr, legend);
                    legend = GenerateLegendIndicator(legend.Length + 1);
                }
            }

            // addedTgcHead allows one Tgc row per call, and isTColRow marks the pass that produced
            // it.
            bool addedTgcHead = false;
            bool isTColRow = false;

            for (int i = 0; i < maxTableRowlength; i++)
            {

                foreach (TableViewModel table in tables)
                {
                    // A table shorter than the longest one skips to the padding branch once i is
                    // past its end.
                    if (i < table.RowData.Count && table.RowData[i].IsTranscritHeader && table.TableType != ProductClass.CondUnit && !addedTgcHead)
                    {
                        isTColRow = true;
                        // setTableRowEmpty returns a blank copy of the passed row, so RowData[0]
                        // of this table keeps its header and values.
                        var tgcRow = setTableRowEmpty(table.RowData[0]);
                        tgcRow.Header = "Tgc";
                        strCsv.Append(GenerateTableRowCsv(tgcRow, string.Empty, false));
                    }
                    else if (i < table.RowData.Count)
                    {
                        strCsv.Append(GenerateTableRowCsv(table.RowData[i], string.Empty, false));
                    }
                    else
                    {
                        // Shorter tables are padded with a blanked copy of their first row so
                        // every table keeps its column positions; an empty RowData would throw
                        // here.
                        strCsv.Append(GenerateTableRowCsv(setTableRowEmpty(table.RowData[0]), string.Empty, false));
                    }

                    strCsv.Append($"{CsvDelimiter}{CsvDelimiter}");
                }
                // After a Tgc pass, i is stepped back so the same index is written again on the
                // next pass. addedTgcHead stops a second Tgc row.
                if (isTColRow)
                {
                    --i;
                    addedTgcHead = true;
                    isTColRow = false;
                }
                strCsv.AppendLine();
            }

            return strCsv.ToString();
        }

        private TableRowViewModel setTableRowEmpty(TableRowViewModel row)
        {
            var emptyRow = new TableRowViewModel { ErrorValues = row.ErrorValues, CellContentCanBeShown = row.CellContentCanBeShown };
            // The blank copy holds as many empty values as the source row, so it writes the same
            // number of cells.
            for (var i = 0; i < row.RowValues.Count; i++)
            {
                emptyRow.RowValues.Add(string.Empty);
            }
            return emptyRow;
        }

        public string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, MeasurementUnits units)
        {
            return GenerateAnnualRunningCostReportCsv(annualRunningCost, comparison, conditions, dataVersion, null, units);
        }

        /// <summary>
        /// Writes the conditions header, load lines, the model name, electricity costs, then the
        /// default cost table. When a comparison is given, it adds the comparison's own header and
        /// table.
        /// </summary>
        public string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units)
        {
            var strCsv = new StringBuilder();
            strCsv.Append(GetAnnualRunningCostHeaderCsv(conditions, dataVersion, softwareVersion, units));
            // Load and night load are labelled kW with no unit conversion here, and are rounded
            // without DecimalSeparator.
            strCsv.AppendLine($"[key.Load]{CsvDelimiter}\"{annualRunningCost.Load.ToRoundedString(2)} kW\"");
            strCsv.AppendLine($"[key.Nightload]{CsvDelimiter}\"{annualRunningCost.NightLoad.ToRoundedString(2)} kW\"");

            if (conditions.View == ProductGroup.CondensingUnits)
            {
                strCsv.AppendLine($"[key.CondensingUnit]{CsvDelimiter} \"{conditions.CondensingUnitName}\"");
            }
            else if (conditions.View == ProductGroup.Compressors)
            {
                strCsv.AppendLine($"[key.Compressor]{CsvDelimiter}\"{conditions.CompressorName}\"");
            }

            strCsv.AppendLine();
            strCsv.AppendLine($"[key.DayElectricityCost]{CsvDelimiter}\"{conditions.DayElectricityCost.ToRoundedString(2)} {conditions.Currency}\"");
            strCsv.AppendLine($"[key.NightElectricityCost]{CsvDelimiter}\"{conditions.NightElectricityCost.ToRoundedString(2)} {conditions.Currency}\"");

            strCsv.AppendLine();
            strCsv.AppendLine();

            strCsv.AppendLine(GetAnnualRunningCostTableCsv(annualRunningCost, conditions.Currency, "[key.DefaultCase]"));

            // A null comparison ends the report after the default table.
            if (comparison != null)
            {
                strCsv.AppendLine();
                strCsv.AppendLine();
                strCsv.AppendLine("[key.ComparisonCase]");
                strCsv.AppendLine();
                strCsv.AppendLine(GetAnnualRunningCostComparisonHeaderCsv(comparison));
                strCsv.AppendLine(GetAnnualRunningCostTableCsv(comparison, conditions.Currency, "[key.ComparisonCase]"));
            }

            return strCsv.ToString();
        }

        /// <summary>
        /// Same layout as GenerateAnnualRunningCostReportCsv, except the model line comes from the
        /// pack's first model as "count x name". ModelsInPack must be non-empty, or FirstOrDefault
        /// returns null and the property access throws.
        /// </summary>
        public string GeneratePackAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, PackViewModel pack, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units)
        {
            var strCsv = new StringBuilder();
            strCsv.Append(GetAnnualRunningCostHeaderCsv(conditions, dataVersion, softwareVersion, units));
            strCsv.AppendLine($"[key.Load]{CsvDelimiter}\"{annualRunningCost.Load.ToRoundedString(2)} kW\"");
            strCsv.AppendLine($"[key.Nightload]{CsvDelimiter}\"{annualRunningCost.NightLoad.ToRoundedString(2)} kW\"");

            if (conditions.View == ProductGroup.CondensingUnits)
            {
                strCsv.AppendLine($"[key.CondensingUnit]{CsvDelimiter} \"{pack.ModelsInPack.FirstOrDefault().NumberInPack} x {pack.ModelsInPack.FirstOrDefault().Name} \"");
            }
            else if (conditions.View == ProductGroup.Compressors)
            {
                strCsv.AppendLine($"[key.Compressor]{CsvDelimiter}\"{pack.ModelsInPack.FirstOrDefault().NumberInPack} x {pack.ModelsInPack.FirstOrDefault().Name} \"");
            }

            strCsv.AppendLine();
            strCsv.AppendLine($"[key.DayElectricityCost]{CsvDelimiter}\"{conditions.DayElectricityCost.ToRoundedString(2)} {conditions.Currency}\"");
            strCsv.AppendLine($"[key.NightElectricityCost]{CsvDelimiter}\"{conditions.NightElectricityCost.ToRoundedString(2)} {conditions.Currency}\"");

            strCsv.AppendLine();
            strCsv.AppendLine();

            strCsv.AppendLine(GetAnnualRunningCostTableCsv(annualRunningCost, conditions.Currency, "[key.DefaultCase]"));

            if (comparison != null)
            {
                strCsv.AppendLine();
                strCsv.AppendLine();
                strCsv.AppendLine("[key.ComparisonCase]");
                strCsv.AppendLine();
                strCsv.AppendLine(GetAnnualRunningCostComparisonHeaderCsv(comparison));
                strCsv.AppendLine(GetAnnualRunningCostTableCsv(comparison, conditions.Currency, "[key.ComparisonCase]"));
            }

            return strCsv.ToString();
        }

        /// <summary>
        /// Shared header for the running cost reports. Most values pass through
        /// UnitConversions.ConvertToSI with the caller's units and are labelled K, °C or kW.
        /// conditions.BaseModel must not be null, because it is read for the vapour-injection and
        /// variable-speed checks.
        /// </summary>
        private string GetAnnualRunningCostHeaderCsv(ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units)
        {
            var strCsv = new StringBuilder();

            strCsv.AppendLine();
            strCsv.Append("[key.Version]" + CsvDelimiter + "\"");
            if (softwareVersion != null)
            {
                strCsv.Append(softwareVersion + " / ");
            }
            strCsv.AppendLine($"{dataVersion}\"{CsvDelimiter}{CsvDelimiter}{CsvDelimiter}{DateTime.Now.ToString("dd-MMM-yy")}");
            strCsv.AppendLine();
            strCsv.AppendLine($"[key.Refrigerant]{CsvDelimiter}\"{(conditions.PrimaryRefrigerant != null ? conditions.PrimaryRefrigerant.Name : string.Empty)}\"");
            strCsv.AppendLine($"[key.PowerSupply]{CsvDelimiter}\"{(conditions.DefaultPowerSupplyName ?? "?")}\"");
            strCsv.AppendLine($"[key.Location]{CsvDelimiter}\"{conditions.LocationKey}\"" );
            strCsv.AppendLine();

            // The system view adds the suction and discharge line pressure drops and useful
            // superheat, all as temperature differences in K.
            if (conditions.SystemView)
            {
                strCsv.AppendLine($"[key.SuctionLinePd]{CsvDelimiter}\"{(UnitConversions.ConvertToSI(conditions.SuctionLinePd.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2))} K\"");
                strCsv.AppendLine($"[key.DischargeLinePd]{CsvDelimiter}\"{(UnitConversions.ConvertToSI(conditions.DischargeLinePd.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2))} K\"");
                strCsv.AppendLine($"[key.UsefulSuperheat]{CsvDelimiter}\"{(UnitConversions.ConvertToSI(conditions.UsefulSuperheat.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2))} K\"");
                if (conditions.BaseModel.IsVapourInjection)
                {
                    // The liquid line temperature rise is not converted, and its label and value
                    // share one quoted cell with no delimiter.
                    strCsv.AppendLine("\"" + "[key.LiquidLineTempRise] " + conditions.LiquidLineTempRise.GetValueOrDefault().ToRoundedString(2) + " K\"");
                }
            }
            strCsv.AppendLine();

            // Only variable-speed models show the capacity requirement, converted and labelled kW.
            if(conditions.BaseModel.IsVariableSpeed)
            {
                strCsv.AppendLine($"[key.Requirement]{CsvDelimiter}\"{(UnitConversions.ConvertToSI(conditions.Requirement.GetValueOrDefault(), Params.Capacity, units).ToRoundedString(2))} kW\"");
            }

            strCsv.AppendLine($"[key.EvaporatingTemperature]{CsvDelimiter}\"{UnitConversions.ConvertToSI(conditions.EvaporatingTemp.GetValueOrDefault(), Params.Temperature, units).ToRoundedString(2)} °C\"");
            strCsv.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}\"{UnitConversions.ConvertToSI(conditions.Superheat.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2)} K\"");
            strCsv.AppendLine("[key.LiquidSubcoolingIncluded]");
            strCsv.AppendLine();

            return strCsv.ToString();
        }

        /// <summary>
        /// The comparison's values are printed as stored, with fixed °C and K labels and no
        /// conversion.
        /// </summary>
        private string GetAnnualRunningCostComparisonHeaderCsv(AnnualRunningCostViewModel comparison)
        {
            var strCsv = new StringBuilder();

            strCsv.AppendLine($"[key.Refrigerant]{CsvDelimiter}\"{comparison.RefrigerantName}\"");
            strCsv.AppendLine($"[key.EvaporatingTemperature]{CsvDelimiter}\"{comparison.EvapTemp.ToRoundedString(2)} °C\"");
            strCsv.AppendLine($"[key.SuctionSuperheat]{CsvDelimiter}\"{comparison.SuctionSuperheat.ToRoundedString(2)} K\"");
            strCsv.AppendLine("[key.LiquidSubcoolingIncluded]");
            strCsv.AppendLine();

            return strCsv.ToString();
        }

        /// <summary>
        /// Writes one cost table: a numbered header row 1..N plus Total, then climate, capacity and
        /// power rows, then day and night blocks, then a summary or the error text. Errored columns
        /// leave empty cells but keep their delimiters.
        /// </summary>
        private string GetAnnualRunningCostTableCsv(AnnualRunningCostViewModel annualRunningCost, string currency, string title)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(title);
            sb.Append(CsvDelimiter);
            // Column numbers start at 1, so three details give "title,1,2,3,[key.Total]" with a
            // comma delimiter.
            for (int i = 1; i <= annualRunningCost.Details.Count; i++)
            {
                sb.Append(i);
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine("[key.Total]");

            sb.Append("\"[key.Ambient], °C\"");
            // Rows of this kind write a delimiter before each value and no total, so they fill
            // columns 1..N and leave Total empty.
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.AmbientTemperature.ToRoundedString(0));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.Append("\"[key.CondensingTemperature], °C\"");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.CondensingTemperature.ToRoundedString(0));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.Append("\"[key.Capacity], kW\"");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.Capacity.ToRoundedString(2));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.Append("\"[key.Power], kW\"");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.Power.ToRoundedString(2));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            if (annualRunningCost.IsVariableSpeed)
            {
                sb.Append($"\"[key.Speed], {annualRunningCost.SpeedUnity}\"");
                foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
                {
                    sb.Append(CsvDelimiter);
                    if (!cost.IsError)
                    {
                        sb.Append("\"");
                        sb.Append(cost.SpeedHz.ToRoundedString(2));
                        sb.Append("\"");
                    }
                }
                sb.AppendLine();
            }

            sb.AppendLine("[key.Daytime]");
            sb.AppendFormat("[key.Hours]{0}", CsvDelimiter);
            // Rows of this kind write the label and a delimiter first, then each value followed by
            // a delimiter, so the total appended last falls under the Total header. With three
            // details the total lands in the fifth cell.
            for (int i = 0; i < annualRunningCost.Details.Count; i++)
            {
                if (!annualRunningCost.Details[i].IsError)
                {
                    sb.Append("\"");
                    sb.Append(annualRunningCost.Details[i].DayHours.ToString());
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            // Totals come from TotalColumn and are written even when some details are in error.
            sb.AppendLine(annualRunningCost.TotalColumn.DayHours.ToString());

            sb.Append("\"[key.Load], kW\"");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.DayLoad.ToRoundedString(1));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.Append("[key.PercentageRunTime]");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.DayRunTimePercentage.ToRoundedString(0));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.AppendFormat("\"[key.CapacityHours], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.DayCapacityHours.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.DayCapacityHours.ToRoundedString(0));

            sb.AppendFormat("\"[key.Input], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.DayInputKWH.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.DayInputKWH.ToRoundedString(0));

            sb.AppendFormat("\"[key.HeatRejection], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.DayHeatRejectionKWH.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.DayHeatRejectionKWH.ToRoundedString(0));

            sb.AppendLine("[key.Nighttime]");
            sb.AppendFormat("[key.Hours]{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightHours.ToString());
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.NightHours.ToString());

            sb.Append("\"[key.Load], kW\"");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightLoad.ToRoundedString(1));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.Append("[key.PercentageRunTime]");
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                sb.Append(CsvDelimiter);
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightRunTimePercentage.ToRoundedString(0));
                    sb.Append("\"");
                }
            }
            sb.AppendLine();

            sb.AppendFormat("\"[key.CapacityHours], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightCapacityHours.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.NightCapacityHours.ToRoundedString(0));

            sb.AppendFormat("\"[key.Input], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightInputKWH.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.AppendLine(annualRunningCost.TotalColumn.NightInputKWH.ToRoundedString(0));

            sb.AppendFormat("\"[key.HeatRejection], kWh\"{0}", CsvDelimiter);
            foreach (AnnualRunningCostDetailViewModel cost in annualRunningCost.Details)
            {
                if (!cost.IsError)
                {
                    sb.Append("\"");
                    sb.Append(cost.NightHeatRejectionKWH.ToRoundedString(0));
                    sb.Append("\"");
                }
                sb.Append(CsvDelimiter);
            }
            sb.Append("\"");
            sb.Append(annualRunningCost.TotalColumn.NightHeatRejectionKWH.ToRoundedString(0));
            sb.Append("\"");
            sb.AppendLine();

            // A table without errors ends with four summary rows. An errored table prints
            // ErrorToolTip as one raw line instead.
            if (!annualRunningCost.IsError)
            {
                sb.AppendLine($"\"[key.AnnualRunningCost], {currency}\"{CsvDelimiter}\"{annualRunningCost.AnnualRunningCost.RemoveThousandsSeparator()}\"");
                sb.AppendLine($"\"[key.AnnualInput], kWh\"{CsvDelimiter}\"{annualRunningCost.AnnualInput.RemoveThousandsSeparator()}\"");
                sb.AppendLine($"[key.SeasonalEfficiency]{CsvDelimiter}\"{annualRunningCost.SeasonalEfficiency.RemoveThousandsSeparator()}\"");
                sb.AppendLine($"\"[key.HeatRejection], kWh\"{CsvDelimiter}\"{annualRunningCost.AnnualHeatRejection.RemoveThousandsSeparator()}\"");
            }
            else
            {
                sb.AppendLine(annualRunningCost.ErrorToolTip);
            }

            return sb.ToString();
        }

        public string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion)
        {
            // A sortColumn of -1 matches none of the sort cases, so rows keep the order of
            // AllCompressors.
            return GenerateSelectionListTsvForClipboard(selectionList, conditions, -1, dataVersion, null);
        }

        /// <summary>
        /// Builds a tab-separated copy of the selection list for pasting. It uses the shared
        /// header, includes every data column and every compressor in AllCompressors, sorts by the
        /// chosen column, then numbers markers and writes the footnotes.
        /// </summary>
        public string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, int sortColumn, string dataVersion, string softwareVersion)
        {
            var sb = new StringBuilder();

            sb.AppendLine();

            sb.Append(GenerateSelectionListHeader(selectionList, conditions, dataVersion, softwareVersion, "\t"));

            // No columns are hidden here, and headers are unquoted with the sub-header joined by
            // ", " when it isn't blank.
            for (int i = 0; i < selectionList.DataColumnHeaders.Count; i++)
            {
                sb.Append("\t[key.");
                sb.Append(selectionList.DataColumnHeaders[i]);
                sb.Append("]" + (string.IsNullOrEmpty(selectionList.DataColumnSubHeaders[i].Trim()) ? string.Empty : ", " + selectionList.DataColumnSubHeaders[i]));

            }
            sb.AppendLine();

            var checkedRows = new List<SelectionListItemViewModel>();

            checkedRows.AddRange(selectionList.AllCompressors);

            // Column 0 sorts by model name, and so does column 1 outside the CondensingUnits view;
            // there column 1 sorts by compressor name. Columns 2 to 5 sort only when that column
            // exists.
            if (sortColumn == 0 || (sortColumn == 1 && selectionList.View != ProductGroup.CondensingUnits))
            {
                checkedRows = checkedRows.OrderBy(m => m.BaseModelName).ToList();
            }
            if (sortColumn == 1 && selectionList.View == ProductGroup.CondensingUnits)
            {
                checkedRows = checkedRows.OrderBy(m => m.CompressorName).ToList();
            }
            if (sortColumn == 2 && selectionList.HasFamilyColumn)
            {
                checkedRows = checkedRows.OrderBy(m => m.FamilyNameKey).ToList();
            }
            if (sortColumn == 3 && selectionList.HasRefrigerantColumn)
            {
                checkedRows = checkedRows.OrderBy(m => m.RefrigerantName).ToList();
            }
            if (sortColumn == 4 && selectionList.HasLoadingColumn)
            {
                checkedRows = checkedRows.OrderBy(m => m.Loading).ToList();
            }
            if (sortColumn == 5 && selectionList.HasSpeedHzColumn)
            {
                checkedRows = checkedRows.OrderBy(m => m.DriveFreq).ToList();
            }
            if (sortColumn > 5 && sortColumn <= 10)
            {
                // Columns 6 to 10 map to RowSortData indexes 1 to 5, so sortColumn 7 sorts by
                // RowSortData[2]. OrderBy keeps the existing order for equal keys.
                checkedRows = checkedRows.OrderBy(m => m.RowSortData[sortColumn - 5]).ToList();
            }

            foreach (var row in checkedRows)
            {
                sb.AppendLine(GenerateSelectionListRow(conditions.View, row, selectionList.HasFamilyColumn, selectionList.HasLoadingColumn, selectionList.HasSpeedHzColumn, selectionList.HasSpeedRPMColumn, selectionList.HasRefrigerantColumn, "\t", "-", null));
            }

            sb.AppendLine();

            // Only official valid rows with a restriction count, since unofficial rows carry "*@*"
            // instead. For example, codes {4, 2} sort to [2, 4], so "*2*" becomes "*" and "*4*"
            // becomes "**" across the whole text, header included.
            int[] restrictionCodes = selectionList.ValidCompressors.Where(a => a.HasRestriction && a.IsOfficialModel).Select(b => (int)b.RestrictionType).Distinct().ToArray();

            var legendStr = GenerateLegendIndicator(1);
            Array.Sort(restrictionCodes);
            foreach (int i in restrictionCodes)
            {
                sb = sb.Replace(string.Format("*{0}*", i), legendStr);
                legendStr = GenerateLegendIndicator(legendStr.Length + 1);
            }

            //replace warning key
            foreach (WarningIndicator code in Enum.GetValues(typeof(WarningIndicator)))
            {
                // Warning placeholders continue the legend after the restriction runs, in enum
                // order and only when present.
                var tempStr = string.Format("*{0}*", (char)code);
                if (sb.ToString().Contains(tempStr))
                {
                    sb = sb.Replace(tempStr, legendStr);
                    legendStr = GenerateLegendIndicator(legendStr.Length + 1);
                }
            }

            // Footnotes restart at "*" and follow restriction codes, then the engineering note,
            // then the unofficial note, each taking the next run length.
            legendStr = GenerateLegendIndicator(1);
            if (selectionList.ValidCompressors.Any(a => a.HasRestriction && a.IsOfficialModel))
            {
                foreach (int i in restrictionCodes)
                {
                    sb.AppendLine($"\"{legendStr}[key.Restriction{i}_popup]\"");
                    legendStr = GenerateLegendIndicator(legendStr.Length + 1);
                }
            }

            if (selectionList.ValidCompressors.Any(a => a.ErrorCode == ErrorCode.Engineering.ToString()))
            {
                sb.AppendLine("\"" + legendStr + "[key.Warning_OpPointOutsideReleasedLimitEng]\"");
                legendStr = GenerateLegendIndicator(legendStr.Length + 1);
            }

            if (selectionList.ValidCompressors.Any(c => !c.IsOfficialModel))
            {
                sb.AppendLine("\"" + legendStr + "[key.PrelimAndUnofficialData_popup]\"");
            }            

            return sb.ToString();
        }

        /// <summary>
        /// Returns true for text of one to eight digits before a slash, optionally split by one
        /// whitespace, and up to four after it, such as "1/2", "3 1/4" or "12/34". Because every
        /// digit group may be empty, a lone "/" also matches, while "1.5" does not.
        /// </summary>
        private bool IsDisplayedAsFraction(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            var regex = new Regex("^([0-9]{0,4}?\\s?[0-9]{0,4}/[0-9]{0,4})$");
            // Leading and trailing whitespace is trimmed before matching.
            return regex.Match(str.Trim()).Success;
        }
    }
}
