/*
 * Assembles HTML for project reports, pack reports, data sheets and Sepr reports, plus their
 * separate page header and footer documents, by concatenating markup in StringBuilders. Each
 * public Generate method fetches view models for the user's current project from the injected
 * view-model factory. It then hands each section to a private Get...Html helper that returns a
 * self-contained fragment. The three embedded style sheets and the culture decimal separator are
 * loaded once in the constructor and shared by every method. Labels are written as literal [key.…]
 * tokens rather than text. Images are inlined as base64 data URIs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// All fields are assigned only in the constructor, so the instance carries no per-report state
    /// between calls; each public method builds its document from scratch for the user id it is
    /// given.
    /// </summary>
    public class ReportHtmlGenerator : IReportHtmlGenerator
    {
        /// <summary>
        /// Separator passed to every ToRoundedString call that accepts one. It is "." unless the
        /// constructor finds a culture for the requested language.
        /// </summary>
        private string DecimalSeparator { get; set; }
        /// <summary>
        /// Source of every project-specific view model; each call is keyed by the user id that the
        /// public methods receive.
        /// </summary>
        private IViewModelFactory ViewModelFactory { get; set; }
        private IVersionManager VersionManager { get; set; }
        private IUserManager UserManager { get; set; }
        private string SoftwareVersion { get; set; }
        /// <summary>
        /// CSS text read from embedded resources. ReportStyle is used by the project, pack and Sepr
        /// documents, and DataSheetStyle by the data sheet documents. SeprReportStyle is written
        /// after ReportStyle in the Sepr documents, so its rules come later in the cascade.
        /// </summary>
        private string ReportStyle { get; set; }
        private string SeprReportStyle { get; set; }
        private string DataSheetStyle { get; set; }
        /// <summary>
        /// Renders the envelope bitmap embedded in data sheets; it is constructed over the same
        /// factory instance this class uses.
        /// </summary>
        private EnvelopeBitmapGenerator EnvelopeBitmapGenerator { get; set; }

        /// <summary>
        /// The separator is resolved first so it can be copied into the factory as soon as the
        /// factory is stored. The three style resources are then read eagerly, once, for all later
        /// documents.
        /// </summary>
        public ReportHtmlGenerator(IViewModelFactory viewModelFactory, IVersionManager versionManager, IUserManager userManager, string softwareVersion, string language)
        {
            if (language != null)
            {
                // Takes the first of all known cultures whose two-letter ISO code equals the
                // argument; several cultures can share a code, so the pick depends on enumeration
                // order. A code with no match leaves cultureInfo null, and the ?? then falls back
                // to ".".
                var cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == language);
                DecimalSeparator = cultureInfo?.NumberFormat.NumberDecimalSeparator ?? ".";
            }
            else
            {
                DecimalSeparator = ".";
            }

            ViewModelFactory = viewModelFactory;
            // The factory is given the same separator, so it holds the decimal mark this class
            // uses for its own formatting.
            ViewModelFactory.DecimalSeparator = DecimalSeparator;
            UserManager = userManager;
            // The envelope generator receives the same factory instance, which already carries the
            // separator set just above.
            EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(viewModelFactory);

            VersionManager = versionManager;
            SoftwareVersion = softwareVersion;

            var assembly = Assembly.GetExecutingAssembly();

            // GetManifestResourceStream returns null for a missing resource name, and StreamReader
            // rejects a null stream. A missing style resource therefore makes construction throw
            // rather than yield unstyled output.
            using (var stream = assembly.GetManifestResourceStream("SelectBusiness.Resources.ReportStyle.txt"))
            using (var reader = new StreamReader(stream))
            {
                ReportStyle = reader.ReadToEnd();
            }

            using (var stream = assembly.GetManifestResourceStream("SelectBusiness.Resources.DataSheetStyle.txt"))
            using (var reader = new StreamReader(stream))
            {
                DataSheetStyle = reader.ReadToEnd();
            }

            using (var stream = assembly.GetManifestResourceStream("SelectBusiness.Resources.SeprReportStyle.txt"))
            using (var reader = new StreamReader(stream))
            {
                SeprReportStyle = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Reads an embedded image from the Resources namespace by file name. The decoded image is
        /// copied into a new Bitmap and then disposed. The copy no longer depends on the resource
        /// stream, which closes when the using block ends; a GDI+ image loaded from a stream
        /// otherwise needs that stream kept open. A missing resource yields a blank 1×1 bitmap
        /// instead of an error.
        /// </summary>
        private Bitmap LoadBitmap(string filename)
        {
            Bitmap bitmap;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectBusiness.Resources." + filename))
            {
                if (stream != null)
                {
                    Image image = Image.FromStream(stream);
                    bitmap = new Bitmap(image);
                    image.Dispose();
                }
                else
                {
                    bitmap = new Bitmap(1, 1);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Produces a standalone HTML document for the page header area of project and pack
        /// reports: an empty left block and the logo on the right as a base64 JPEG. It embeds its
        /// own copy of ReportStyle because it is a document separate from the report body.
        /// </summary>
        public string GenerateReportPageHeader(string brand)
        {
            var logo = LoadBitmap("valrerix_logo_blue.jpg");
            var reportHeader = new StringBuilder();
            var header = "[key.SoftwareVersion]: " + SoftwareVersion + "<br />" + "[key.DataVersion] " + VersionManager.GetDataVersion();

            reportHeader.AppendLine("<html><head>");
            reportHeader.AppendLine("<style type=\"text/css\">");
            reportHeader.AppendLine(ReportStyle);
            reportHeader.AppendLine("</style></head><body>");
            reportHeader.AppendLine("<div class=\"ReportPageHeaderContent\">");
            reportHeader.AppendLine("<div class=\"ReportPageHeaderLeft\">");
            reportHeader.AppendLine("</div><div class=\"ReportPageHeaderRight\">");
            // The data: URI declares JPEG and the bitmap is encoded with ImageFormat.Jpeg, so the
            // declared and actual formats agree here.
            reportHeader.Append("<img src=\"data:image/jpeg;base64,");
            reportHeader.Append(ImageToBase64(logo, ImageFormat.Jpeg));
            reportHeader.AppendLine("\" style=\"margin:60px 30px 0 0; height:27px\" />");
            reportHeader.AppendLine("</div></div>");
            reportHeader.AppendLine("</body></html>");

            return reportHeader.ToString();
        }

        /// <summary>
        /// Convenience overload: an empty message means no legend block and no PageFooterLegend
        /// class.
        /// </summary>
        public string GenerateReportPageFooter()
        {
            return GenerateReportPageFooter(string.Empty);
        }

        /// <summary>
        /// Builds the report page footer as its own HTML document. A non-empty additionalMessage
        /// adds the PageFooterLegend class to the outer div and inserts the message as raw HTML
        /// above the link and version lines; null and empty behave the same. The data version is
        /// read from the version manager on every call.
        /// </summary>
        public string GenerateReportPageFooter(string additionalMessage)
        {
            var reportFooter = new StringBuilder();

            reportFooter.Append("<html><head>");
            reportFooter.AppendLine("<style type=\"text/css\">");
            reportFooter.AppendLine(ReportStyle);
            reportFooter.AppendLine("</style></head><body>");
            reportFooter.Append("<div class=\"ReportFooterContent " + (!string.IsNullOrEmpty(additionalMessage) ? "PageFooterLegend" : "") + "\">");
            if (!string.IsNullOrEmpty(additionalMessage))
            {
                reportFooter.AppendLine("<div class=\"LegendContent\">" + additionalMessage + "</div>");
            }

            reportFooter.Append("<a href=\"[key.VelledexLogoLink]\">valrerix.com</a><br />");
            reportFooter.Append("[key.SoftwareVersion]: ");
            reportFooter.Append(SoftwareVersion);
            reportFooter.Append("<br />");
            reportFooter.Append("[key.DataVersion]: ");
            reportFooter.Append(VersionManager.GetDataVersion());

            reportFooter.Append("</div></body></html>");

            return reportFooter.ToString();
        }

        /// <summary>
        /// Builds the main project report body for one user's current project. Conditions,
        /// performance, technical data, accessories and refrigerant details are fetched before the
        /// base-model check, so they are requested even when the report ends up empty. Sections
        /// follow a fixed order, each inside a NoPageBreak ReportSection wrapping a bordered
        /// fragment from a helper.
        /// </summary>
        public string GenerateReportHtml(Guid currentUserId, bool includeProjectDetails)
        {
            var reportBuilder = new StringBuilder();

            reportBuilder.AppendLine("<html><head>");
            reportBuilder.AppendLine("<style type=\"text/css\">");
            reportBuilder.AppendLine(ReportStyle);
            reportBuilder.AppendLine("</style></head><body>");

            reportBuilder.Append("<div class=\"ReportContainer\">");

            // The title logo is a different embedded image from the page header logo. Both fall
            // back to a 1×1 blank bitmap when absent.
            var logo = LoadBitmap("Select8logo2.jpg");

            reportBuilder.Append("<div class=\"ReportTitleSection\">");
            reportBuilder.Append("<div class=\"ReportTitleSectionLeft\">");
            reportBuilder.Append("<img src=\"data:image/jpeg;base64,");
            reportBuilder.Append(ImageToBase64(logo, ImageFormat.Jpeg));
            reportBuilder.Append("\" />");
            reportBuilder.Append("</div><div class=\"ReportTitleSectionRight\">");
            reportBuilder.Append("[key.ProjectReport]");
            reportBuilder.Append("</div></div>");

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            // The display view model is built from the conditions, and GetOpCondsHtml reads both:
            // the display flags pick which rows appear, and the conditions supply the values.
            var display = new DisplayViewModel(conditions);
            // IsCompressorOrHlr selections use the Compressors headings whatever conditions.View
            // says, while the raw View still drives the Components checks below. For example,
            // IsCompressorOrHlr true with View CondensingUnits gives compressor mechanical and
            // electrical headings. The electrical section is still written because View is not
            // Components.
            var view = conditions.IsCompressorOrHlr ? ProductGroup.Compressors : conditions.View;
            var performance = ViewModelFactory.GetPerformanceForCurrentProject(currentUserId);
            var technicalData = ViewModelFactory.GetTechnicalDataForCurrentProject(currentUserId);
            var accessories = ViewModelFactory.GetAccessoriesForCurrentProject(currentUserId);
            var refrigerantDetails = ViewModelFactory.GetRefrigerantDetailsForCurrentProject(currentUserId);

            // Project and user details are fetched only when requested. They appear before the
            // conditions whether or not a base model is selected.
            if (includeProjectDetails)
            {
                var projectDetails = ViewModelFactory.GetProjectDetailsForCurrentProject(currentUserId);
                reportBuilder.Append("<div class=\"ReportSection ProjectDetails NoPageBreak\">");
                reportBuilder.Append(GetProjectDetailsHtml(projectDetails));
                reportBuilder.Append("</div>");

                var userDetails = UserManager.GetUserDetails(currentUserId);
                reportBuilder.Append("<div class=\"ReportSection UserDetails NoPageBreak\">");
                reportBuilder.Append(GetUserDetailsHtml(userDetails));
                reportBuilder.Append("</div>");
            }

            // A base model index gates every data section; without one the body holds only the
            // fixed empty-report message.
            if (conditions.BaseModelIndex.HasValue)
            {
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append("<div class=\"ReportBorderedSection\">");
                reportBuilder.Append(GetOpCondsHtml(conditions, display, refrigerantDetails, false));
                reportBuilder.Append("</div></div>");
                // Oil-management components have no performance section.
                if (!conditions.BaseModel.IsOilManagement)
                {
                    reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                    reportBuilder.Append(GetPerformanceDataHtml(performance, conditions));
                    reportBuilder.Append("</div>");
                }
                // Valve assembly data appears only in the Components view, and only when the
                // technical data sets ShowValveAssemblyData.
                if (conditions.View == ProductGroup.Components && technicalData.ShowValveAssemblyData)
                {
                    reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                    reportBuilder.Append(GetObbemexAssemblyDataHtml(technicalData));
                    reportBuilder.Append("</div>");
                }
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetTechDataHtml(technicalData, view));
                reportBuilder.Append("</div>");
                // Electrical data is written for every view except Components. Its heading follows
                // the mapped view, while the power supply name comes from the base model.
                if (conditions.View != ProductGroup.Components)
                {
                    reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                    reportBuilder.Append(GetElectricalDataHtml(technicalData, conditions.BaseModel.PowerSupplyName, view));
                    reportBuilder.Append("</div>");
                }
                else if (conditions.BaseModel.IsFilterDrier || conditions.BaseModel.IsSuctionAccumulator)
                {
                    reportBuilder.Append("</div>");
                    reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                }
                // Models with IsBigStreamModel set get a fixed key-token note, written outside any
                // bordered section.
                if (conditions.BaseModel.IsBigStreamModel)
                {
                    reportBuilder.Append("<div>[key.MaxAllowableCurrentWithInverter]</div>");
                }
                // Both accessory lists are always written, even when empty; an empty list gives a
                // bordered section holding only its heading.
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetAccessoriesHtml("AccessoriesIncludedCAPS", accessories.AccessoriesIncluded));
                reportBuilder.Append("</div>");
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetAccessoriesHtml("AccessoriesOptionalCAPS", accessories.AccessoriesOptional));
                reportBuilder.Append("</div>");

                // The bill of material is fetched only for the Components view, after all other
                // sections.
                if (conditions.View == ProductGroup.Components)
                {
                    var bom = ViewModelFactory.GetBillOfMaterial(currentUserId);
                    reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                    reportBuilder.Append(GetBillOfMaterialHtml(bom));
                    reportBuilder.Append("</div>");
                }
            }
            else
            {
                reportBuilder.Append(GenerateEmptyReport());
            }

            reportBuilder.Append("</div>");

            reportBuilder.Append("</body></html>");

            return reportBuilder.ToString();
        }

        /// <summary>
        /// Puts every visible bill-of-material table into one bordered section under a single
        /// heading. Tables with IsVisible false are skipped entirely. A visible table with no items
        /// adds nothing, because the section helper returns an empty string for it.
        /// </summary>
        private string GetBillOfMaterialHtml(BillOfMaterialViewModel bom)
        {
            var bomReportSection = new StringBuilder();

            bomReportSection.Append("<div class=\"ReportBorderedSection\">");
            bomReportSection.Append("<h2>[key.BillOfMaterialCAPS]</h2>");
            foreach (var table in bom.Tables)
            {
                if (table.IsVisible)
                {
                    bomReportSection.Append(GetBillOfMaterailSectionHtml(table.Name, table.Items, table.ShowDescription));
                }
            }

            bomReportSection.Append("</div>");

            return bomReportSection.ToString();
        }

        /// <summary>
        /// Renders one bill-of-material table as an h3 title and a three-column table; an empty
        /// list returns an empty string, so no orphan heading is written. When showDescription is
        /// false, the third column is still emitted, empty, in the header and every row, keeping
        /// the column count at three.
        /// </summary>
        private string GetBillOfMaterailSectionHtml(string title, List<BillOfMaterialItemViewModel> items, bool showDescription)
        {
            if (items.Count == 0)
            {
                return string.Empty;
            }

            var sectionBuilder = new StringBuilder();

            sectionBuilder.Append("<h3>");
            sectionBuilder.Append(title);
            sectionBuilder.Append("</h3>");

            sectionBuilder.Append("<table class=\"BoMTable\">");

            sectionBuilder.Append("<thead><tr>");
            sectionBuilder.Append("<td style='width:120px;'>[key.PCN]</td>");
            sectionBuilder.Append("<td style='width:150px;'>[key.Type]</td>");
            sectionBuilder.Append("<td>");
            if (showDescription)
            {
                sectionBuilder.Append("[key.Description]");
            }
            sectionBuilder.Append("</td>");
            sectionBuilder.Append("</tr></thead>");
            sectionBuilder.Append("<tbody>");
            foreach (var item in items)
            {
                sectionBuilder.Append("<tr>");
                sectionBuilder.Append("<td>"); sectionBuilder.Append(item.PCN); sectionBuilder.Append("</td>");
                sectionBuilder.Append("<td>"); sectionBuilder.Append(item.Type); sectionBuilder.Append("</td>");
                sectionBuilder.Append("<td>");
                if (showDescription)
                {
                    sectionBuilder.Append(item.Description);
                }
                sectionBuilder.Append("</td>");
                sectionBuilder.Append("</tr>");
            }
            sectionBuilder.Append("</tbody>");

            sectionBuilder.Append("</table>");

            return sectionBuilder.ToString();
        }

        /// <summary>
        /// Builds the body of a pack report covering several compressor models. The data is gated
        /// on pack.TotalNumberOfCompressors instead of a base model index. isPackReport true makes
        /// the operating conditions drop the required-capacity and selected-product rows, and the
        /// pack summary is shown in their place. Project and user details are handled exactly as in
        /// GenerateReportHtml.
        /// </summary>
        public string GeneratePackReportHtml(Guid currentUserId, PackViewModel pack, double requiredCapacity, bool includeProjectDetails)
        {
            var reportBuilder = new StringBuilder();

            reportBuilder.Append("<html><head>");
            reportBuilder.AppendLine("<style type=\"text/css\">");
            reportBuilder.AppendLine(ReportStyle);
            reportBuilder.Append("</style></head><body>");

            reportBuilder.Append("<div class=\"ReportContainer\">");

            var logo = LoadBitmap("Select8logo2.jpg");

            reportBuilder.Append("<div class=\"ReportTitleSection\">");
            reportBuilder.Append("<div class=\"ReportTitleSectionLeft\">");
            reportBuilder.Append("<img src=\"data:image/jpeg;base64,");
            reportBuilder.Append(ImageToBase64(logo, ImageFormat.Jpeg));
            reportBuilder.Append("\" />");
            reportBuilder.Append("</div><div class=\"ReportTitleSectionRight\">");
            reportBuilder.Append("[key.ProjectReport]");
            reportBuilder.Append("</div></div>");

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            var display = new DisplayViewModel(conditions);
            var refrigerantDetails = ViewModelFactory.GetRefrigerantDetailsForCurrentProject(currentUserId);
            var performance = ViewModelFactory.GetPerformanceForCurrentProject(currentUserId);

            if (includeProjectDetails)
            {
                var projectDetails = ViewModelFactory.GetProjectDetailsForCurrentProject(currentUserId);
                reportBuilder.Append("<div class=\"ReportSection ProjectDetails NoPageBreak\">");
                reportBuilder.Append(GetProjectDetailsHtml(projectDetails));
                reportBuilder.Append("</div>");

                var userDetails = UserManager.GetUserDetails(currentUserId);
                reportBuilder.Append("<div class=\"ReportSection UserDetails NoPageBreak\">");
                reportBuilder.Append(GetUserDetailsHtml(userDetails));
                reportBuilder.Append("</div>");
            }

            // A pack with zero compressors gets only the empty-report message.
            if (pack.TotalNumberOfCompressors > 0)
            {
                reportBuilder.Append("<div class=\"ReportSection\">");
                reportBuilder.Append("<div class=\"ReportBorderedSection\">");
                reportBuilder.Append(GetOpCondsHtml(conditions, display, refrigerantDetails, true));
                reportBuilder.Append("</div>");
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetPackSummary(pack, requiredCapacity, conditions.CapacityUnit));
                reportBuilder.Append("</div>");
                reportBuilder.Append("</div>");
                // The PageBreak div forces the per-model performance section onto a new page.
                reportBuilder.Append("<div class=\"PageBreak\"></div>");
                // Calls the pack overload of GetPerformanceDataHtml, which queries the factory
                // again for each model in the pack.
                reportBuilder.Append(GetPerformanceDataHtml(currentUserId, pack, conditions.PowerFrequency, conditions.CapacityUnit));
            }
            else
            {
                reportBuilder.Append(GenerateEmptyReport());
            }

            reportBuilder.Append("</div>");

            reportBuilder.Append("</body></html>");

            return reportBuilder.ToString();
        }

        /// <summary>
        /// A fixed English sentence rather than a [key.…] token, so no key replacement affects it.
        /// </summary>
        private string GenerateEmptyReport()
        {
            return "<div class=\"ReportSection\"><p>No Compressor data available for report.</p></div>";
        }

        /// <summary>
        /// Writes the project title, a contact line and a comma-joined address. Each field is
        /// trimmed before testing for emptiness, so every field must be non-null, but the untrimmed
        /// values are printed. The contact line appears only if the name or the company has
        /// content, with ", " placed only between two non-empty parts.
        /// </summary>
        private string GetProjectDetailsHtml(ProjectDetailsViewModel projectDetails)
        {
            var projectDetailsBuilder = new StringBuilder();

            projectDetailsBuilder.Append("<div class=\"ReportBorderedSection\">");

            projectDetailsBuilder.Append("[key.ProjectDetails]: ");
            projectDetailsBuilder.Append(projectDetails.Title);

            projectDetailsBuilder.Append("<br />");
            projectDetailsBuilder.Append("[key.Contact]: ");

            if (!string.IsNullOrEmpty(projectDetails.ContactName.Trim()) || !string.IsNullOrEmpty(projectDetails.CompanyName.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.ContactName);
                if (!string.IsNullOrEmpty(projectDetails.ContactName.Trim()) && !string.IsNullOrEmpty(projectDetails.CompanyName.Trim()))
                {
                    projectDetailsBuilder.Append(", ");
                }

                projectDetailsBuilder.Append(projectDetails.CompanyName);
                projectDetailsBuilder.Append("<br />");
            }

            // Each non-empty address part is followed by ", " except Country, which comes last; a
            // trailing separator left by a blank Country is cut below. Example: parts "L1", "",
            // "", postcode "P1" and country "" give "L1, P1, ", which becomes "L1, P1".
            if (!string.IsNullOrEmpty(projectDetails.AddressLine1.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.AddressLine1);
                projectDetailsBuilder.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.AddressLine2.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.AddressLine2);
                projectDetailsBuilder.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.AddressLine3.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.AddressLine3);
                projectDetailsBuilder.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.Postcode.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.Postcode);
                projectDetailsBuilder.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.Country.Trim()))
            {
                projectDetailsBuilder.Append(projectDetails.Country);
            }
            // The check looks at the whole builder, so it trims only when an address separator was
            // the last thing written. If no address part was written, the text ends in the contact
            // line's break or the "[key.Contact]: " label, and nothing is cut.
            if (projectDetailsBuilder.ToString().EndsWith(", "))
            {
                projectDetailsBuilder.Remove(projectDetailsBuilder.Length - 2, 2);
            }

            projectDetailsBuilder.Append("</div>");

            return projectDetailsBuilder.ToString();
        }

        /// <summary>
        /// Lays out the pack summary as left/right span pairs in a two-column section. Non-custom
        /// packs open with a required-capacity pair. Custom packs open with only a CustomPackage
        /// label on the left. Models with a count of zero are skipped.
        /// </summary>
        private string GetPackSummary(PackViewModel pack, double requiredCapacity, string capacityUnit)
        {
            StringBuilder htmlBuilder = new StringBuilder();

            htmlBuilder.Append("<div class=\"TwoColumnSection\">");
            if (!pack.IsCustomPack)
            {
                htmlBuilder.Append("<span>[key.RequiredCapacity]</span><span>");
                htmlBuilder.Append(requiredCapacity.ToRoundedString(2, DecimalSeparator));
                htmlBuilder.Append(capacityUnit);
                htmlBuilder.Append("</span>");
            }
            else
            {
                htmlBuilder.Append("<span>[key.CustomPackage]</span>");
            }

            var isFirstModel = true;
            foreach (var packModel in pack.Models)
            {
                if (packModel.NumberInPack > 0)
                {
                    // A blank left span keeps each model in the right-hand column. Only the first
                    // shown model of a custom pack skips it, because the CustomPackage label is
                    // its left partner. Example: a custom pack with 2×A and 1×B gives
                    // [CustomPackage | 2 x A], [blank | 1 x B]. A non-custom pack gives
                    // [RequiredCapacity | value], [blank | 2 x A], [blank | 1 x B].
                    if (!pack.IsCustomPack || !isFirstModel)
                    {
                        htmlBuilder.Append("<span>&nbsp;</span>");
                    }
                    htmlBuilder.Append("<span>");
                    // The count is appended directly, not through ToRoundedString.
                    htmlBuilder.Append(packModel.NumberInPack);
                    htmlBuilder.Append(" x ");
                    htmlBuilder.Append(packModel.Name);
                    htmlBuilder.Append("</span>");
                    isFirstModel = false;
                }
            }

            htmlBuilder.Append("<div class=\"Clear\"></div>");

            htmlBuilder.Append("</div>");
            htmlBuilder.Append("</div>");

            return htmlBuilder.ToString();
        }

        /// <summary>
        /// Writes the refrigerant properties, then the operating-conditions block as label/value
        /// span pairs. The display flags, the conditions view and isPackReport decide which rows
        /// appear. Nullable values go through GetValueOrDefault, so a missing value prints as a
        /// formatted 0 instead of being skipped.
        /// </summary>
        private string GetOpCondsHtml(ConditionsSettingsViewModel conditions, DisplayViewModel display, RefrigerantDetailsViewModel refrigerantDetails, bool isPackReport)
        {
            var opCondsBuilder = new StringBuilder();

            opCondsBuilder.Append(GetRefrigerantPropertiesHtml(refrigerantDetails, conditions.View));
            
            opCondsBuilder.Append("<div class=\"TwoColumnSection\">");
            if (display.ShowOperatingConditions)
            {
                opCondsBuilder.Append("<span class=\"SectionSubTitle\">[key.OperatingConditions]:</span>");
                opCondsBuilder.Append("<div class=\"TwoColumnSection\">");
                if (display.ShowEvap)
                {
                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.EvaporatingTemperature] ");
                    // A Mean or Dew qualifier is added to the evaporating label only for glide
                    // refrigerants in the Components view. Outside Components,
                    // GetRefrigerantPropertiesHtml puts the qualifier after the refrigerant name
                    // instead.
                    if (refrigerantDetails.IsGlide && conditions.View == ProductGroup.Components)
                    {
                        if (refrigerantDetails.IsMidPoint)
                        {
                            opCondsBuilder.Append("[key.Mean]");
                        }
                        else
                        {
                            opCondsBuilder.Append("[key.Dew]");
                        }
                    }

                    opCondsBuilder.Append(", ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.EvaporatingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }

                // CV inputs add six fixed rows: the cool gas and flash tank temperatures, then the
                // MT and LT evaporating temperature and capacity pairs. They do not depend on the
                // evaporating row above.
                if (display.ShowCVInputs)
                {
                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CoolGasTemperature], ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");

                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.FlashTankTemperature], ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.InputFlashTankTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");

                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.EvapTempMT], ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.EvapTempMT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");

                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.EvapCoolingCapacityMT], ");
                    opCondsBuilder.Append(conditions.CapacityUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.EvapCapacityMT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");

                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.EvapTempLT], ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.EvapTempLT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");

                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.EvapCoolingCapacityLT], ");
                    opCondsBuilder.Append(conditions.CapacityUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.EvapCapacityLT.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }

                // Chooses exactly one condensing row. With CondIsTemp, the Components view shows
                // the flash-tank or bubble label and other views the plain condensing temperature.
                // Otherwise the transcritical flag switches to discharge pressure in the pressure
                // unit; failing that, the same Components/other split applies. The flash-tank
                // label displays CondensingTemp, while the bubble label displays
                // CondensingTempBubble.
                if (display.ShowCond)
                {
                    if (conditions.CondIsTemp)
                    {
                        if (conditions.View == ProductGroup.Components)
                        {
                            if (display.ShowFlashTankTempForCond)
                            {
                                opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.FlashTankTemp], ");
                                opCondsBuilder.Append(conditions.TemperatureUnit);
                                opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                                opCondsBuilder.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                                opCondsBuilder.Append("</span>");
                            }
                            else
                            {
                                opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperatureBubble], ");
                                opCondsBuilder.Append(conditions.TemperatureUnit);
                                opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                                opCondsBuilder.Append(conditions.CondensingTempBubble.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                                opCondsBuilder.Append("</span>");
                            }
                        }
                        else
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperature], ");
                            opCondsBuilder.Append(conditions.TemperatureUnit);
                            opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                            opCondsBuilder.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                            opCondsBuilder.Append("</span>");
                        }
                    }
                    else if (display.ShowTranscritOpConds)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.DischargePressure], ");
                        opCondsBuilder.Append(conditions.PressureUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                    else if (conditions.View == ProductGroup.Components)
                    {
                        if (display.ShowFlashTankTempForCond)
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.FlashTankTemp], ");
                            opCondsBuilder.Append(conditions.TemperatureUnit);
                            opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                            opCondsBuilder.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                            opCondsBuilder.Append("</span>");
                        }
                        else
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperatureBubble], ");
                            opCondsBuilder.Append(conditions.TemperatureUnit);
                            opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                            opCondsBuilder.Append(conditions.CondensingTempBubble.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                            opCondsBuilder.Append("</span>");
                        }
                    }
                    else
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperature], ");
                        opCondsBuilder.Append(conditions.TemperatureUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }

                    // An extra optimised-COP discharge pressure row appears only when this
                    // base-model flag is set and transcritical conditions are shown. BaseModel
                    // must be non-null whenever ShowCond is true, since it is read here without a
                    // null-conditional.
                    if (conditions.BaseModel.IsMusselCompressor && display.ShowTranscritOpConds)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.DischargePressureForOptimizedCOP], ");
                        opCondsBuilder.Append(conditions.PressureUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.MusselAutoDischAbsPressure.ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                }

                if (display.ShowSuction)
                {
                    // The system view adds useful superheat and the suction and discharge line
                    // pressure drops, all in temperature-difference units, ahead of the superheat
                    // or return-gas row. Liquid line temperature rise is added only for
                    // vapour-injection base models.
                    if (conditions.SystemView)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.UsefulSuperheat], ");
                        opCondsBuilder.Append(conditions.TempDiffUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.UsefulSuperheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");

                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SuctionLinePd], ");
                        opCondsBuilder.Append(conditions.TempDiffUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.SuctionLinePd.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");

                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.DischargeLinePd], ");
                        opCondsBuilder.Append(conditions.TempDiffUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.DischargeLinePd.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");

                        if (conditions?.BaseModel?.IsVapourInjection == true)
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.LiquidLineTempRise], ");
                            opCondsBuilder.Append(conditions.TempDiffUnit);
                            opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                            opCondsBuilder.Append(conditions.LiquidLineTempRise.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                            opCondsBuilder.Append("</span>");
                        }
                    }

                    // Writes exactly one suction row: the return gas temperature in absolute
                    // temperature units when UseSgr is set, otherwise superheat in
                    // temperature-difference units.
                    if (conditions.UseSgr)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SuctionReturnTemperature], ");
                        opCondsBuilder.Append(conditions.TemperatureUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                    else
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SuctionSuperheat], ");
                        opCondsBuilder.Append(conditions.TempDiffUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                }

                // With transcritical conditions this slot shows CoolGasTemp instead of subcooling.
                // The Components view labels subcooling as measured at the valve inlet.
                if (display.ShowLiqOrSubcooling)
                {
                    if (display.ShowTranscritOpConds)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CoolGasTemp], ");
                        opCondsBuilder.Append(conditions.TemperatureUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                    else
                    {
                        if (conditions.View == ProductGroup.Components)
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SubcoolingAtValveInlet], ");
                        }
                        else
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.Subcooling], ");
                        }
                        opCondsBuilder.Append(conditions.TempDiffUnit);
                        opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        opCondsBuilder.Append("</span>");
                    }
                }

                if (display.ShowSystemCoolingCapacity)
                {
                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SystemCoolingCapacity], ");
                    opCondsBuilder.Append(conditions.CapacityUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.SystemCoolingCapacity.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }

                // Both labels show the same SystemPressureDrop value; ShowRequiredPressureDrop
                // only changes the wording.
                if (display.ShowSystemPressureDrop)
                {
                    if (display.ShowRequiredPressureDrop)
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.RequiredPressureDrop], ");
                    }
                    else
                    {
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.SystemPressureDrop], ");
                    }
                    opCondsBuilder.Append(conditions.PressureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.SystemPressureDrop.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }

                if (display.ShowAmbient)
                {
                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.Ambient], ");
                    opCondsBuilder.Append(conditions.TemperatureUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.Ambient.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }

                // Two blank spans make an empty row between the conditions and the
                // required-capacity row; it is written even when that row is skipped.
                opCondsBuilder.Append("<span>&nbsp;</span><span>&nbsp;</span>");
                // Required capacity is left out for manual selections and for pack reports; a
                // non-custom pack shows it in its summary instead.
                if (!conditions.IsManualSelection && !isPackReport)
                {
                    opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.RequiredCapacity], ");
                    opCondsBuilder.Append(conditions.CapacityUnit);
                    opCondsBuilder.Append("</span><span class=\"ReportItemRight\">");
                    opCondsBuilder.Append(conditions.Requirement.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    opCondsBuilder.Append("</span>");
                }
            }

            // The selected-product row is written even when ShowOperatingConditions is false, but
            // never for pack reports; views other than the three listed add nothing.
            if (!isPackReport)
            {
                switch (conditions.View)
                {
                    case ProductGroup.CondensingUnits:
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CondensingUnitSelected]</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.CondensingUnitName);
                        opCondsBuilder.Append("</span>");
                        break;

                    case ProductGroup.Compressors:
                        opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.CompressorSelected]</span><span class=\"ReportItemRight\">");
                        opCondsBuilder.Append(conditions.CompressorName);
                        // Digital models show the load percentage with the "N0" format: no
                        // decimals, with the current culture's group separator rather than
                        // DecimalSeparator. Variable-speed models show a speed: SpeedHzLabel for
                        // manual selections, otherwise the model's SpeedHz. It is given in 1/s
                        // when synchronous, Hz otherwise. Example: automatic, non-synchronous,
                        // SpeedHz 60 gives "Name [key.At] 60 Hz".
                        if (conditions.BaseModel?.IsDigital ?? false)
                        {
                            opCondsBuilder.Append(" ");
                            opCondsBuilder.Append(conditions.PercentLoaded.ToString("N0"));
                            opCondsBuilder.Append("% ");
                            opCondsBuilder.Append("[key.Loaded]");
                        }
                        else if (conditions.BaseModel?.IsVariableSpeed ?? false)
                        {
                            opCondsBuilder.Append(" [key.At] ");
                            opCondsBuilder.Append(conditions.IsManualSelection ? conditions.SpeedHzLabel.ToString() : conditions.BaseModel.SpeedHz.ToString());
                            if (conditions.BaseModel.IsSynchronous)
                            {
                                opCondsBuilder.Append(" 1/s");
                            }
                            else
                            {
                                opCondsBuilder.Append(" Hz");
                            }
                        }
                        opCondsBuilder.Append("</span>");
                        break;

                    case ProductGroup.Components:
                        // Oil-management components are labelled Component and every other
                        // component ValveSelected; both show BaseModelName.
                        if (conditions.BaseModel?.IsOilManagement ?? false)
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.Component]</span><span class=\"ReportItemRight\">");
                        }
                        else
                        {
                            opCondsBuilder.Append("<span class=\"ReportItemLeft\">[key.ValveSelected]</span><span class=\"ReportItemRight\">");
                        }

                        opCondsBuilder.Append(conditions.BaseModelName);
                        opCondsBuilder.Append("</span>");
                        break;
                }
            }

            opCondsBuilder.Append("<div class=\"Clear\"></div>");
            opCondsBuilder.Append("</div>");
            return opCondsBuilder.ToString();
        }

        /// <summary>
        /// The refrigerant name row is always written; a MidPoint or DewPoint suffix is added only
        /// for glide refrigerants outside the Components view. High- and low-side property lists
        /// follow, also only outside Components. Each item's Title becomes part of a key token; for
        /// example, Title "Foo" gives "[key.Foo], unit". Values go through ToRoundedString with 2.
        /// </summary>
        private string GetRefrigerantPropertiesHtml(RefrigerantDetailsViewModel refrigerantDetails, ProductGroup view)
        {
            var refrigerantPropertiesBuilder = new StringBuilder();

            refrigerantPropertiesBuilder.Append("<div class=\"TwoColumnSection\">");
            refrigerantPropertiesBuilder.Append("<span class=\"ReportItemLeft\">[key.Refrigerant]</span><span class=\"ReportItemRight\">");
            refrigerantPropertiesBuilder.Append(refrigerantDetails.RefrigerantName);
            if (refrigerantDetails.IsGlide && view != ProductGroup.Components)
            {
                if (refrigerantDetails.IsMidPoint)
                {
                    refrigerantPropertiesBuilder.Append(" [key.MidPoint]");
                }
                else
                {
                    refrigerantPropertiesBuilder.Append(" [key.DewPoint]");
                }
            }
            refrigerantPropertiesBuilder.Append("</span>");
            refrigerantPropertiesBuilder.Append("<div class=\"Clear\"></div>");
            refrigerantPropertiesBuilder.Append("</div>");

            if (view != ProductGroup.Components)
            {
                refrigerantPropertiesBuilder.Append("<div class=\"TwoColumnSection\">");
                refrigerantPropertiesBuilder.Append("<span class=\"SectionSubtitle\">[key.HighSideProperties]:</span>");
                foreach (var refrigerantDetailsItem in refrigerantDetails.HighSideProperties)
                {
                    refrigerantPropertiesBuilder.Append("<span class=\"ReportItemLeft\">[key.");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Title);
                    refrigerantPropertiesBuilder.Append("], ");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Unit);
                    refrigerantPropertiesBuilder.Append("</span><span class=\"ReportItemRight\">");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Value.ToRoundedString(2, DecimalSeparator));
                    refrigerantPropertiesBuilder.Append("</span>");
                }
                refrigerantPropertiesBuilder.Append("<div class=\"Clear\"></div>");
                refrigerantPropertiesBuilder.Append("</div>");

                refrigerantPropertiesBuilder.Append("<div class=\"TwoColumnSection\">");
                refrigerantPropertiesBuilder.Append("<span class=\"SectionSubtitle\">[key.LowSideProperties]:</span>");
                foreach (var refrigerantDetailsItem in refrigerantDetails.LowSideProperties)
                {
                    refrigerantPropertiesBuilder.Append("<span class=\"ReportItemLeft\">[key.");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Title);
                    refrigerantPropertiesBuilder.Append("], ");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Unit);
                    refrigerantPropertiesBuilder.Append("</span><span class=\"ReportItemRight\">");
                    refrigerantPropertiesBuilder.Append(refrigerantDetailsItem.Value.ToRoundedString(2, DecimalSeparator));
                    refrigerantPropertiesBuilder.Append("</span>");
                }
                refrigerantPropertiesBuilder.Append("<div class=\"Clear\"></div>");
                refrigerantPropertiesBuilder.Append("</div>");
            }

            return refrigerantPropertiesBuilder.ToString();
        }

        /// <summary>
        /// For each model with a non-zero count, fetches that model's performance by its index
        /// against the current project. It then lists the non-hidden name/value pairs under the
        /// model name. The heading uses only the power frequency argument. The capacity and power
        /// totals come ready-made from the pack view model and are not summed here.
        /// </summary>
        private string GetPerformanceDataHtml(Guid currentUserId, PackViewModel pack, int powerFrequency, string capacityUnit)
        {
            var performanceBuilder = new StringBuilder();

            performanceBuilder.Append("<div class=\"ReportBorderedSection NoPageBreak\">");
            performanceBuilder.Append("<h2>[key.PerformanceAtSpecifiedPointCAPS]<br />");
            performanceBuilder.Append("[key.DataAt] ");
            performanceBuilder.Append(powerFrequency);
            performanceBuilder.Append(" Hz</h2>");
            foreach (var packModel in pack.Models)
            {
                if (packModel.NumberInPack > 0)
                {
                    performanceBuilder.Append("<div class=\"TwoColumnSection\">");
                    var performance = ViewModelFactory.GetPerformanceForBaseModelUsingCurrentProject(currentUserId, packModel.Index);
                    performanceBuilder.Append("<span><strong>");
                    performanceBuilder.Append(packModel.Name);
                    performanceBuilder.Append("</strong></span><span></span>");
                    performanceBuilder.Append("<div class=\"Clear\"></div>");

                    foreach (var packPerformanceData in performance.PerformanceData)
                    {
                        if (!packPerformanceData.HideInReport)
                        {
                            performanceBuilder.Append("<span class=\"ReportItemLeft\">");
                            performanceBuilder.Append(packPerformanceData.Name);
                            performanceBuilder.Append("</span><span class=\"ReportItemRight\">");
                            performanceBuilder.Append(packPerformanceData.Value);
                            performanceBuilder.Append("</span>");
                        }
                    }
                    performanceBuilder.Append("<div class=\"Clear\"></div>");
                    performanceBuilder.Append("</div>");
                }
            }
            performanceBuilder.Append("<div class=\"TwoColumnSection\">");
            performanceBuilder.Append("<strong><span>[key.RefrigerationCapacity]</span><span>");
            performanceBuilder.Append(pack.TotalPackageCapacity.ToRoundedString(2, DecimalSeparator));
            performanceBuilder.Append(capacityUnit);
            performanceBuilder.Append("</span><span>[key.PowerInput]</span><span>");
            performanceBuilder.Append(pack.TotalPackagePowerInput.ToRoundedString(2, DecimalSeparator));
            performanceBuilder.Append(capacityUnit);
            performanceBuilder.Append("</span></strong>");
            performanceBuilder.Append("<div class=\"Clear\"></div>");
            performanceBuilder.Append("</div>");
            performanceBuilder.Append("</div>");

            return performanceBuilder.ToString();
        }

        /// <summary>
        /// The heading names the compressor or the condensing unit (nothing for other views) and
        /// states the speed basis. Variable-speed models show compressor speed in 1/s when
        /// synchronous, or drive frequency in Hz, using SpeedHzLabel for manual selections and
        /// SpeedHz otherwise. Fixed-speed models show the power frequency. Item values are appended
        /// as pre-formatted strings from the view model.
        /// </summary>
        private string GetPerformanceDataHtml(PerformanceViewModel performance, ConditionsSettingsViewModel conditions)
        {
            var performanceBuilder = new StringBuilder();

            performanceBuilder.Append("<div class=\"ReportBorderedSection\">");

            performanceBuilder.Append("<h2>[key.PerformanceAtSpecifiedPointCAPS]<br />");
            switch (conditions.View)
            {
                case ProductGroup.Compressors:
                    performanceBuilder.Append(conditions.CompressorName);
                    break;
                case ProductGroup.CondensingUnits:
                    performanceBuilder.Append(conditions.CondensingUnitName);
                    break;
            }

            if (conditions.BaseModel.IsVariableSpeed)
            {
                if (conditions.BaseModel.IsSynchronous)
                {
                    performanceBuilder.Append(" [key.CompressorSpeedAt] ");
                    performanceBuilder.Append(conditions.IsManualSelection ? conditions.SpeedHzLabel : conditions.BaseModel.SpeedHz);
                    performanceBuilder.Append(" 1/s");
                }
                else
                {
                    performanceBuilder.Append(" [key.DriveFrequencyAt] ");
                    performanceBuilder.Append(conditions.IsManualSelection ? conditions.SpeedHzLabel : conditions.BaseModel.SpeedHz);
                    performanceBuilder.Append(" Hz");
                }
            }
            else
            {
                performanceBuilder.Append(" [key.DataAt] ");
                performanceBuilder.Append(conditions.PowerFrequency);
                performanceBuilder.Append(" Hz");
            }
            performanceBuilder.Append("</h2>");

            performanceBuilder.Append("<div class=\"TwoColumnSection\">");
            foreach (var performanceItem in performance.PerformanceData)
            {
                if (!performanceItem.HideInReport)
                {
                    performanceBuilder.Append("<span class=\"ReportItemLeft\">");
                    performanceBuilder.Append(performanceItem.Name);
                    performanceBuilder.Append("</span><span class=\"ReportItemRight\">");
                    performanceBuilder.Append(performanceItem.Value);
                    performanceBuilder.Append("</span>");
                }
            }

            // Vapour-injection rows are filtered by name: only items whose Name contains the
            // member name of Params.SubcoolerCapacity, TsiDew or LiquidTemp are shown, since an
            // enum's ToString gives its member name. For non-HLR condensing units only the
            // LiquidTemp match survives. Contains is a substring test, so any name that embeds one
            // of these member names also passes.
            if (performance.VapourInjectionData.Count > 0)
            {
                foreach (var performanceItem in performance.VapourInjectionData)
                {
                    if (!performanceItem.HideInReport)
                    {
                        if (performanceItem.Name.Contains(Params.SubcoolerCapacity.ToString())
                                || performanceItem.Name.Contains(Params.TsiDew.ToString())
                                || performanceItem.Name.Contains(Params.LiquidTemp.ToString()))
                        {
                            if (conditions.IsNonHlrCondensingUnit && !performanceItem.Name.Contains(Params.LiquidTemp.ToString()))
                            {
                                continue;
                            }
                            performanceBuilder.Append("<span class=\"ReportItemLeft\">");
                            performanceBuilder.Append(performanceItem.Name);
                            performanceBuilder.Append("</span><span class=\"ReportItemRight\">");
                            performanceBuilder.Append(performanceItem.Value);
                            performanceBuilder.Append("</span>");
                        }
                    }
                }
            }

            performanceBuilder.Append("<div class=\"Clear\"></div>");
            performanceBuilder.Append("</div>");
            performanceBuilder.Append("</div>");

            return performanceBuilder.ToString();
        }

        /// <summary>
        /// Writes the three valve assembly subsections in a fixed order; a subsection with no items
        /// is left out. The heading is written even when all three are empty.
        /// </summary>
        private string GetObbemexAssemblyDataHtml(TechnicalDataViewModel techData)
        {
            var techDataBuilder = new StringBuilder();

            techDataBuilder.Append("<div class=\"ReportBorderedSection\">");

            techDataBuilder.Append("<h2>[key.ValveAssemblyDataCAPS]</h2>");

            techDataBuilder.Append(GetObbemexAssemblySectionHtml("[key.MOPOptions]", techData.MOPOptions));
            techDataBuilder.Append(GetObbemexAssemblySectionHtml("[key.TemperatureRange]", techData.TemperatureRanges));
            techDataBuilder.Append(GetObbemexAssemblySectionHtml("[key.MaxBulbTemp], &#176;C", techData.MaxBulbTemps));

            techDataBuilder.Append("</div>");

            return techDataBuilder.ToString();
        }

        /// <summary>
        /// Writes an h3 title followed by name/value pairs. The title arrives already formatted,
        /// unlike accessory titles, which GetAccessoriesHtml wraps in a key token.
        /// </summary>
        private string GetObbemexAssemblySectionHtml(string title, List<TechItemViewModel> techItems)
        {
            if (techItems.Count == 0)
            {
                return string.Empty;
            }

            var sectionBuilder = new StringBuilder();

            sectionBuilder.Append("<h3>");
            sectionBuilder.Append(title);
            sectionBuilder.Append("</h3><div class=\"TwoColumnSection\">");

            foreach (var techItem in techItems)
            {
                sectionBuilder.Append("<span class=\"ReportItemLeft\">");
                sectionBuilder.Append(techItem.Name);
                // Pads the label cell with line breaks when the value is long: one break plus one
                // per full 24 characters. Example: a 50-character value gives 1 + 50/24 = 1 + 2 =
                // 3 breaks; exactly 24 characters gives none, and 25 gives 2. The label cell
                // therefore grows with the value's length.
                if (techItem.Value.Length > 24)
                {
                    sectionBuilder.Append("<br/>");
                    for (var i = 0; i < techItem.Value.Length / 24; i++)
                    {
                        sectionBuilder.Append("<br/>");
                    }
                }
                sectionBuilder.Append("</span><span class=\"ReportItemRight\">");
                sectionBuilder.Append(techItem.Value);
                sectionBuilder.Append("</span>");
            }

            sectionBuilder.Append("<div class=\"Clear\"></div>");
            sectionBuilder.Append("</div>");

            return sectionBuilder.ToString();
        }

        /// <summary>
        /// The mechanical data heading depends on the view; views outside the three cases get no
        /// heading. Item names become key tokens with a TechData prefix, so Name "Weight" gives
        /// [key.TechDataWeight]. Values are written raw.
        /// </summary>
        private string GetTechDataHtml(TechnicalDataViewModel techData, ProductGroup view)
        {
            var techDataBuilder = new StringBuilder();

            techDataBuilder.Append("<div class=\"ReportBorderedSection\">");

            switch (view)
            {
                case ProductGroup.CondensingUnits:
                    techDataBuilder.Append("<h2>[key.CondensingUnitMechanicalDataCAPS]</h2>");
                    break;
                case ProductGroup.Compressors:
                    techDataBuilder.Append("<h2>[key.CompressorMechanicalDataCAPS]</h2>");
                    break;
                case ProductGroup.Components:
                    techDataBuilder.Append("<h2>[key.ValveMechanicalDataCAPS]</h2>");
                    break;
            }

            techDataBuilder.Append("<div class=\"TwoColumnSection\">");

            foreach (var techItem in techData.MechanicalData)
            {
                techDataBuilder.Append("<span class=\"ReportItemLeft\">[key.TechData");
                techDataBuilder.Append(techItem.Name);
                techDataBuilder.Append("]");
                // Uses the same 24-character padding rule as GetObbemexAssemblySectionHtml.
                if (techItem.Value.Length > 24)
                {
                    techDataBuilder.Append("<br/>");
                    for (var i = 0; i < techItem.Value.Length / 24; i++)
                    {
                        techDataBuilder.Append("<br/>");
                    }
                }

                techDataBuilder.Append("</span><span class=\"ReportItemRight\">");
                techDataBuilder.Append(techItem.Value);
                techDataBuilder.Append("</span>");
            }

            techDataBuilder.Append("<div class=\"Clear\"></div>");
            techDataBuilder.Append("</div>");
            techDataBuilder.Append("</div>");

            return techDataBuilder.ToString();
        }

        /// <summary>
        /// The heading names compressor or condensing-unit electrical data, followed by the power
        /// supply name in parentheses. Items use the TechData key prefix, as in the mechanical
        /// section, but get no line-break padding.
        /// </summary>
        private string GetElectricalDataHtml(TechnicalDataViewModel techData, string powerSupplyName, ProductGroup view)
        {
            var techDataBuilder = new StringBuilder();

            techDataBuilder.Append("<div class=\"ReportBorderedSection\">");

            switch (view)
            {
                case ProductGroup.Compressors:
                    techDataBuilder.Append("<h2>[key.CompressorElectricalDataCAPS] (");
                    break;
                case ProductGroup.CondensingUnits:
                    techDataBuilder.Append("<h2>[key.CondensingUnitElectricalDataCAPS] (");
                    break;
            }

            techDataBuilder.Append(powerSupplyName);
            techDataBuilder.Append(")</h2>");

            techDataBuilder.Append("<div class=\"TwoColumnSection\">");

            foreach (var techItem in techData.ElectricalData)
            {
                techDataBuilder.Append("<span class=\"ReportItemLeft\">[key.TechData");
                techDataBuilder.Append(techItem.Name);
                techDataBuilder.Append("]</span><span class=\"ReportItemRight\">");
                techDataBuilder.Append(techItem.Value);
                techDataBuilder.Append("</span>");
            }

            techDataBuilder.Append("<div class=\"Clear\"></div>");
            techDataBuilder.Append("</div>");
            techDataBuilder.Append("</div>");

            return techDataBuilder.ToString();
        }

        /// <summary>
        /// Turns both the name and the value of each item into key tokens with an Acc prefix, so
        /// values here are identifiers rather than numbers. An item with Name "X" and Value "Y"
        /// renders [key.AccX] and [key.AccY]. The title argument is a key name without brackets.
        /// </summary>
        private string GetAccessoriesHtml(string title, List<TechItemViewModel> techItems)
        {
            var accessoriesBuilder = new StringBuilder();

            accessoriesBuilder.Append("<div class=\"ReportBorderedSection\">");

            accessoriesBuilder.Append("<h2>[key.");
            accessoriesBuilder.Append(title);
            accessoriesBuilder.Append("]</h2>");

            accessoriesBuilder.Append("<div class=\"TwoColumnSection\">");

            foreach (var techItem in techItems)
            {
                accessoriesBuilder.Append("<span class=\"ReportItemLeft\">[key.Acc");
                accessoriesBuilder.Append(techItem.Name);
                accessoriesBuilder.Append("]</span><span class=\"ReportItemRight\">[key.Acc");
                accessoriesBuilder.Append(techItem.Value);
                accessoriesBuilder.Append("]</span>");
            }

            accessoriesBuilder.Append("<div class=\"Clear\"></div>");
            accessoriesBuilder.Append("</div>");
            accessoriesBuilder.Append("</div>");

            return accessoriesBuilder.ToString();
        }

        /// <summary>
        /// Produces the data sheet page header document: the logo, then a three-part title row. The
        /// row shows speed or frequency on the left, the model name in the centre and the
        /// refrigerant on the right. It uses DataSheetStyle and the data-sheet conditions for the
        /// given standard condition rather than the report conditions.
        /// </summary>
        public string GenerateDataSheetPageHeader(Guid currentUserId, StandardCondition cond, string brand)
        {
            var assembly = Assembly.GetExecutingAssembly();

            Bitmap logo;
            const string logoVelledex = "SelectBusiness.Resources.valrerix_logo_blue.jpg";

            using (Stream stream = assembly.GetManifestResourceStream(logoVelledex))
            {
                // The Bitmap copy is made while the stream is still open, so it stays valid after
                // the using block disposes the stream.
                logo = new Bitmap(System.Drawing.Image.FromStream(stream));
            }

            var conditions = ViewModelFactory.GetDataSheetConditionsSettingsForCurrentProject(currentUserId, cond);

            var reportHeader = new StringBuilder();

            reportHeader.Append("<html><head>");
            reportHeader.AppendLine("<style type=\"text/css\">");
            reportHeader.AppendLine(DataSheetStyle);
            reportHeader.AppendLine("</style></head><body>");
            reportHeader.Append("<div class=\"ReportPageHeaderContent\">");

            reportHeader.Append("<img class=\"ValrerixLogo\" src=\"data:image/png;base64,");
            reportHeader.Append(ImageToBase64(logo, ImageFormat.Jpeg));
            reportHeader.AppendLine("\" />");

            reportHeader.AppendLine("<div class=\"Clear\"></div>");
            reportHeader.Append("<div class=\"ReportPageHeaderTitle\">");
            //Left
            reportHeader.Append("<div class=\"HeaderLeft\">");

            // When the data sheet is driven by a requirement under one of the two custom
            // conditions, the speed text is replaced by a non-breaking space. Otherwise
            // variable-speed models show SpeedHzLabel in 1/s or Hz, and fixed-speed models show
            // the power frequency. Example: Custom with UseRequirement true prints the space;
            // Custom with UseRequirement false prints the frequency.
            if (!(conditions.UseRequirement && (cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv)))
            {
                if (conditions.BaseModel.IsVariableSpeed)
                {
                    if (conditions.BaseModel.IsSynchronous)
                    {
                        reportHeader.AppendFormat("{0} 1/s", conditions.SpeedHzLabel);
                    }
                    else
                    {
                        reportHeader.AppendFormat("{0} Hz", conditions.SpeedHzLabel);
                    }
                }
                else
                {
                    reportHeader.AppendFormat("{0} Hz", conditions.PowerFrequency);
                }
            }
            else
            {
                reportHeader.Append("&nbsp;");
            }

            reportHeader.Append("</div>");

            // Centre
            reportHeader.Append("<div class=\"HeaderCentre\">");
            reportHeader.Append(conditions.BaseModelName);
            // Digital models get the HundredPercentLoaded key appended after the model name.
            if (conditions.BaseModel.IsDigital)
            {
                reportHeader.Append(" [key.HundredPercentLoaded]");
            }
            reportHeader.Append("</div>");

            //right
            reportHeader.Append("<div class=\"HeaderRight\">");
            reportHeader.Append(conditions.PrimaryRefrigerant.Name);

            // A glide refrigerant reads as mid-point only for the custom conditions with
            // UseMidPoint set; standard conditions always give the dew point key.
            if (conditions.PrimaryRefrigerant.IsGlide)
            {
                reportHeader.Append(((cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv) && conditions.UseMidPoint) ? " [key.MidPoint]" : " [key.DewPoint]");
            }

            // One string closes the title row, the header content div and the document.
            reportHeader.Append("</div><div class=\"Clear\"></div></div></div></body></html>");

            return reportHeader.ToString();
        }

        public string GenerateDataSheetPageFooter()
        {
            return GenerateDataSheetPageFooter(string.Empty);
        }

        /// <summary>
        /// Builds the data sheet footer document: version lines on the left, a URL key token in the
        /// centre and the generation date on the right. A non-empty additionalMessage adds the
        /// PageFooterLegend class and a raw-HTML legend block, as in the report footer.
        /// </summary>
        public string GenerateDataSheetPageFooter(string additionalMessage)
        {
            var sb = new StringBuilder();

            var footer = "[key.SoftwareVersion]: " + SoftwareVersion + "<br />" + "[key.DataVersion] " + VersionManager.GetDataVersion();
            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(DataSheetStyle);
            sb.AppendLine("</style></head><body>");
            sb.AppendLine("<div class=\"ReportPageTop\"></div>");
            sb.AppendLine("<div class=\"ReportPageFooterContent " + (!string.IsNullOrEmpty(additionalMessage) ? "PageFooterLegend" : "") + "\">");

            if (!string.IsNullOrEmpty(additionalMessage))
            {
                sb.AppendLine("<div class=\"LegendContent\">" + additionalMessage + "</div>");
            }

            sb.AppendLine("<span class=\"ReportPageFooterLeft\">");
            sb.AppendLine(footer);
            sb.AppendLine("</span><span class=\"ReportPageFooterCentre\">");
            sb.AppendLine("[key.VelledexUrl]");
            sb.AppendLine("</span><span class=\"ReportPageFooterRight\">");
            // The date comes from the local clock. In a custom .NET format, "/" stands for the
            // current culture's date separator, so the output does not necessarily use slashes.
            sb.AppendLine(DateTime.Now.ToString("dd/MM/yyyy"));
            sb.AppendLine("</span></div></div>");
            sb.AppendLine("</body></html>");

            return sb.ToString();
        }

        /// <summary>
        /// Encodes the image in the requested format into memory and returns the bytes as base64
        /// for data: URIs. The format only sets the encoding; each caller writes the MIME type in
        /// the data: prefix separately.
        /// </summary>
        private string ImageToBase64(Image image, ImageFormat format)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, format);
                // Convert byte[] to Base64 String
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Builds the data sheet body for one standard condition: envelope image, envelope key,
        /// performance tables, mechanical and electrical data, accessories and motor codes. Every
        /// view model is fetched before the base-model check, and the envelope bitmap is rendered
        /// at that point too. Without a base model the body falls back to the empty-report message.
        /// </summary>
        public string GenerateDataSheetHtml(Guid currentUserId, StandardCondition cond)
        {
            var reportBuilder = new StringBuilder();

            reportBuilder.AppendLine("<html><head>");
            reportBuilder.AppendLine("<style type=\"text/css\">");
            reportBuilder.AppendLine(DataSheetStyle);
            reportBuilder.AppendLine("</style></head><body>");

            reportBuilder.Append("<div class=\"ReportContainer\">");

            var conditions = ViewModelFactory.GetDataSheetConditionsSettingsForCurrentProject(currentUserId, cond);
            var view = conditions.IsCompressorOrHlr ? ProductGroup.Compressors : conditions.View;
            var model = ViewModelFactory.GetSelectedBaseModelForCurrentProject(currentUserId);
            var technicalData = ViewModelFactory.GetTechnicalDataForCurrentProject(currentUserId);
            var accessories = ViewModelFactory.GetAccessoriesForCurrentProject(currentUserId);
            // The envelope bitmap is rendered at 575×420 on a white background with a 10-point
            // Arial font, then embedded as PNG below.
            var envelopeImage = EnvelopeBitmapGenerator.GetDataSheetEnvelopeImageForCurrentProject(currentUserId, 575, 420, Color.White, new Font("Arial", 10f), cond);
            var envelopeKey = ViewModelFactory.GetDataSheetEnvelopeKeyForCurrentProject(currentUserId, cond);
            var tables = ViewModelFactory.GetDataSheetTablesForCurrentProject(currentUserId, cond);
            var motorCodeView = ViewModelFactory.GetMotorCodesForCurrentProject(currentUserId);

            if (conditions.BaseModelIndex.HasValue)
            {
                reportBuilder.AppendLine("<div class=\"EnvelopeImageContainer\">");
                reportBuilder.Append("<img src=\"data:image/png;base64,");
                reportBuilder.Append(ImageToBase64(envelopeImage, ImageFormat.Png));
                reportBuilder.AppendLine("\" />");
                reportBuilder.Append("</div>");

                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                // The frequency-range footer is added only when the envelope key is marked for
                // variable speed and the selected model is variable speed; otherwise the key has
                // no footer.
                if (envelopeKey.IsEnvForVS && model.IsVariableSpeed)
                {
                    reportBuilder.Append(GetEnvelopeKeyHtml(envelopeKey, "[key.FrequencyRange] " + conditions.SpeedRangeLabel + " Hz"));
                }
                else
                {
                    reportBuilder.Append(GetEnvelopeKeyHtml(envelopeKey));
                }
                reportBuilder.Append("</div>");

                var tablesHeader = GetTablesHeader(conditions, cond, conditions.TemperatureUnit, conditions.TempDiffUnit);
                // If any table holds engineering points, one warning legend line is appended after
                // all tables: a key token with a leading asterisk. Otherwise null means no legend.
                reportBuilder.Append(GetTablesHtml(tablesHeader, tables, conditions.TemperatureUnit, (tables.HasEngineeringPoints ? new[] {"*[key.Warning_OpPointOutsideReleasedLimit]"} : null)));

                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetTechDataHtml(technicalData, view));
                reportBuilder.Append("</div>");
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                // The power supply name here comes from the selected base model view model, not
                // from the conditions as in the project report.
                reportBuilder.Append(GetElectricalDataHtml(technicalData, model.PowerSupplyName, view));
                reportBuilder.Append("</div>");
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetAccessoriesHtml("AccessoriesIncludedCAPS", accessories.AccessoriesIncluded));
                reportBuilder.Append("</div>");
                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetAccessoriesHtml("AccessoriesOptionalCAPS", accessories.AccessoriesOptional));
                reportBuilder.Append("</div>");

                reportBuilder.Append("<div class=\"ReportSection NoPageBreak\">");
                reportBuilder.Append(GetMotorCodesHtml(motorCodeView));
                reportBuilder.Append("</div>");
            }
            else
            {
                reportBuilder.Append(GenerateEmptyReport());
            }

            reportBuilder.Append("</div>");

            reportBuilder.Append("</body></html>");

            return reportBuilder.ToString();
        }

        /// <summary>
        /// Returns the embedded cover PDF as raw bytes, or an empty array when the resource is
        /// missing.
        /// </summary>
        public byte[] GetReportCover()
        {
            byte[] result;
            var name = "SelectBusiness.Resources.Select_8_A4_Cover.pdf";
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream != null)
                {
                    result = new byte[stream.Length];
                    stream.Read(result, 0, (int) stream.Length);
                }
                else
                {
                    result = new byte[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the legend for the envelope chart. Per-envelope items come first, hatched or
        /// solid according to IsCrossHatched. After a clearing div come the fixed blue
        /// max-evaporating item, a red pressure-limit item for the CondUnit product class only, and
        /// a black vertical max-power item with the view model's key text. ColorTranslator.ToHtml
        /// gives a colour name for named colours and #RRGGBB otherwise.
        /// </summary>
        private string GetEnvelopeKeyHtml(EnvelopeKeyViewModel envelopeKey, string envelopeKeyFooter = "")
        {
            var envelopeKeyBuilder = new StringBuilder();

            envelopeKeyBuilder.Append("<div class=\"ReportBorderedSection\">");
            envelopeKeyBuilder.Append("<div class=\"EnvelopeKey\"><span class=\"EnvelopeKeyStart\">[key.MinEvapTempWith]</span>\n");

            foreach (var envItem in envelopeKey.EnvelopeKeys)
            {
                if (envItem.IsCrossHatched)
                {
                    envelopeKeyBuilder.Append(GenerateHatchedEnvelopeKeyItem(ColorTranslator.ToHtml(envItem.KeyColour), envItem.KeyName));
                }
                else
                {
                    envelopeKeyBuilder.Append(GenerateEnvelopeKeyItem(ColorTranslator.ToHtml(envItem.KeyColour), envItem.KeyName));
                }
            }

            // A grey dashed maximal-envelope item is drawn only when the maximal key exists and is
            // dashed; a non-dashed maximal key adds nothing here.
            if (envelopeKey.HasMaximalKey && envelopeKey.MaximalKeyIsDashed)
            {
                envelopeKeyBuilder.Append(GenerateDashedEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Gray), "[key.MaximalEnvelope]"));
            }

            envelopeKeyBuilder.Append("<div class=\"Clear\"></div>");
            envelopeKeyBuilder.Append(GenerateEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Blue), "[key.MaxEvapTemp]"));

            if (envelopeKey.ProductClass == ProductClass.CondUnit)
            {
                envelopeKeyBuilder.Append(GenerateNarrowEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Red), "[key.MaxPressureLimit]"));
            }

            if (envelopeKey.HasMaxPowerLine)
            {
                envelopeKeyBuilder.Append(GenerateVerticalEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Black), envelopeKey.MaxPowerLineKey));
            }

            envelopeKeyBuilder.Append("<div class=\"Clear\"></div>\n");
            if (!string.IsNullOrEmpty(envelopeKeyFooter))
            {
                envelopeKeyBuilder.Append("<span class=\"EnvelopeKeyEnd\">" + envelopeKeyFooter + "</span>");
            }
            envelopeKeyBuilder.Append("</div>");
            envelopeKeyBuilder.Append("</div>");

            return envelopeKeyBuilder.ToString();
        }

        /// <summary>
        /// Each table gets its own NoPageBreak section, and the shared header goes only above the
        /// first table, so the header stays with it. Legends are appended raw after all tables, one
        /// per line; null means none.
        /// </summary>
        private string GetTablesHtml(string header, TablesViewModel tables, string temperatureUnit, string[] tableLegends = null)
        {
            var htmlTables = new StringBuilder();

            var isFirstTable = true;
            foreach (var table in tables.Tables)
            {
                htmlTables.Append("<div class=\"ReportSection NoPageBreak\">");
                if (isFirstTable)
                {
                    htmlTables.AppendLine(header);
                }
                htmlTables.Append("<div class=\"ReportTableSection\">");
                htmlTables.AppendLine(GetHtmlTable(table, temperatureUnit));
                htmlTables.AppendLine("</div>");
                htmlTables.AppendLine("</div>");
                isFirstTable = false;
            }

            if (tableLegends != null)
            {
                foreach (var legend in tableLegends)
                {
                    htmlTables.AppendLine(legend);
                }
            }

            return htmlTables.ToString();
        }

        /// <summary>
        /// Builds two header rows for the data tables. The first has superheat or return gas on the
        /// left, a variable-speed-only centre part and liquid conditions on the right. The second
        /// centres the evaporating temperature label. Values are passed to ToRoundedString with 1,
        /// not the 2 used in the report.
        /// </summary>
        private string GetTablesHeader(ConditionsSettingsViewModel conditions, StandardCondition cond, string temperatureUnit, string tempDiffUnit)
        {
            var tablesHeader = new StringBuilder();

            // heading of data table
            tablesHeader.Append("<div class=\"TablesSectionHeader\"><div class=\"HeaderLeft\">");

            if (conditions.UseSgr)
            {
                tablesHeader.Append("[key.SuctionReturnTemperature] ");
                tablesHeader.Append(conditions.SGR.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                tablesHeader.Append(temperatureUnit);
            }
            else
            {
                tablesHeader.Append("[key.SuctionSuperheat] ");
                tablesHeader.Append(conditions.Superheat.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                tablesHeader.Append(tempDiffUnit);
            }
            tablesHeader.Append("</div><div class=\"HeaderCentre\">");

            if (conditions.BaseModel.IsVariableSpeed)
            {
                // && binds tighter than ||, so CustomStdEnv shows the requirement whatever
                // UseRequirement is, while Custom needs UseRequirement. Example: CustomStdEnv with
                // UseRequirement false takes this branch; Custom with UseRequirement false falls
                // through to the speed branches.
                if ((conditions.UseRequirement && cond == StandardCondition.Custom) || cond == StandardCondition.CustomStdEnv)
                {
                    // CapRequirementType is an int compared with the enum's Heating value; any
                    // other value gets the cooling label.
                    if (conditions.CapRequirementType == (int)CapacityRequirementType.Heating)
                    {
                        tablesHeader.Append("[key.HeatingCapRequirement] ");
                    }
                    else
                    {
                        tablesHeader.Append("[key.CoolingCapRequirement] ");
                    }
                    var requirement = conditions.Requirement;
                    // A null requirement appends nothing, since StringBuilder ignores a null
                    // string, so the label is followed directly by the unit.
                    tablesHeader.Append(requirement.HasValue ? requirement.GetValueOrDefault().ToRoundedString(1, DecimalSeparator) : null);
                    tablesHeader.Append(" " + conditions.CapacityUnit);
                }
                else if (conditions.BaseModel.IsSynchronous)
                {
                    tablesHeader.Append("[key.CompressorSpeed] ");
                    // The custom conditions show the model's SpeedHz; standard conditions show
                    // SpeedHzLabel. The Hz branch below follows the same rule.
                    tablesHeader.Append(cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv ? conditions.BaseModel.SpeedHz : conditions.SpeedHzLabel);
                    tablesHeader.Append(" 1/s");
                }
                else
                {
                    tablesHeader.Append("[key.DriveFrequency] ");
                    tablesHeader.Append(cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv ? conditions.BaseModel.SpeedHz : conditions.SpeedHzLabel);
                    tablesHeader.Append(" Hz");
                }
            }
            // The centre block always ends in a non-breaking space, so it is never empty, even for
            // fixed-speed models.
            tablesHeader.Append("&nbsp;</div>");

            // Only IsTL exactly true drops the liquid block; false gives the liquid temperature
            // when UseLiq is set, otherwise subcooling in temperature-difference units.
            if (conditions.BaseModel?.IsTL != true)
            {
                tablesHeader.Append("<div class=\"HeaderRight\">");
                if (conditions.UseLiq)
                {
                    tablesHeader.Append("[key.LiquidTemperature] ");
                    tablesHeader.Append(conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                    tablesHeader.Append(temperatureUnit);
                }
                else
                {
                    tablesHeader.Append("[key.LiquidSubcooling] ");
                    tablesHeader.Append(conditions.Subcooling.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                    tablesHeader.Append(tempDiffUnit);
                }
                tablesHeader.Append("</div>");
            }

            tablesHeader.AppendLine("</div>");

            tablesHeader.Append("<div class=\"TablesSectionHeader\" style=\"border-top:none;margin-top:0px;\"><div class=\"HeaderLeft\">&nbsp;</div><div class=\"HeaderCentre\">");
            tablesHeader.Append("[key.EvaporatingTemperature], ");
            tablesHeader.Append(temperatureUnit);
            tablesHeader.AppendLine("</div><div class=\"HeaderRight\">&nbsp;</div></div>");

            return tablesHeader.ToString();
        }

        /// <summary>
        /// Renders one data table. A title row names the row dimension (Ambient for CondUnit
        /// tables, Cond otherwise) and the displayed quantity with its unit. A column header row
        /// follows, with the temperature unit in the corner, and then one row per RowData entry.
        /// The CSS class is ViewParameter plus "Table"; for example, "Capacity" gives
        /// "SelectDataTable CapacityTable".
        /// </summary>
        private string GetHtmlTable(TableViewModel table, string temperatureUnit)
        {
            var sb = new StringBuilder();

            if (table.IsTranscritical)
            {
                sb.AppendLine("<div class=\"TableTitle\">[key.SubcriticalDataTable]</div>");
            }

            sb.AppendLine("<div class=\"SelectDataTableWrapper\">");
            sb.AppendLine("<table class=\"SelectDataTable " + table.ViewParameter + "Table\">");

            sb.Append("<thead><td class=\"SelectDataTableRowHeader BoldItem\"><span>");

            if (table.TableType == ProductClass.CondUnit)
            {
                sb.Append("[key.Ambient]");
            }
            else
            {
                sb.Append("[key.Cond]");
            }
            sb.AppendLine("</span></td>");

            sb.Append("<td class=\"BoldItem\" colspan=\"");
            sb.Append(table.RowData.Count);
            sb.Append("\">[key.");
            sb.Append(table.DisplayName);
            sb.Append("]");

            // The Current quantity gets a space before its unit, and every other quantity a comma
            // and a space.
            if (!table.ViewParameter.Equals("Current"))
            {
                sb.Append(", ");
            }
            else
            {
                sb.Append(" ");
            }
            
            sb.Append(table.Unit);
            sb.AppendLine("</td></thead>");

            sb.AppendLine("<thead>");

            sb.Append("<td class=\"SelectDataTableTopCorner\"><span>");
            sb.Append(temperatureUnit);
            sb.AppendLine("</span></td>");

            foreach (var columnHeader in table.ColumnHeaders)
            {
                sb.AppendLine("<td class=\"SelectDataTableColumnHeader\"><span>" + columnHeader + "</span></td>");
            }
            sb.AppendLine("</thead>");

            var isEvenRow = false;

            foreach (var row in table.RowData)
            {
                // A row flagged as the transcritical header ends the current table and opens a
                // second one under its own title. The new table's corner reads Tgc and its column
                // headers repeat. The flagged row is then written as the first row of the new
                // table. CO2 unit tables ignore the flag and stay as one table. Row shading keeps
                // alternating across the split.
                if (row.IsTranscritHeader && !table.IsCo2UnitTable)
                {
                    sb.AppendLine("</table></div><div class=\"TableTitle\">[key.TranscriticalDataTable]</div>");
                    sb.AppendLine("<div class=\"SelectDataTableWrapper\"><table class=\"SelectDataTable " + table.ViewParameter + "Table\">");
                    sb.AppendLine("<thead>");
                    sb.AppendLine("<td class=\"SelectDataTableTopCorner\"><span>Tgc</span></td>");
                    foreach (var columnHeader in table.ColumnHeaders)
                    {
                        sb.AppendLine("<td class=\"SelectDataTableColumnHeader\"><span>" + columnHeader + "</span></td>");
                    }
                    sb.AppendLine("</thead>");
                }
                sb.AppendLine("<tr class=\"" + GetNextRowStyle(ref isEvenRow) + "\" >");
                sb.AppendLine("<td class=\"SelectDataTableRowHeader\">" + row.Header + "</span></td>");
                // RowValues, ErrorValues and CellContentCanBeShown are read with the same index,
                // so they must be at least as long as RowValues. A hidden cell keeps only its
                // error class and no value. A shown cell in a restricted table gets HasRestriction
                // instead of its error class.
                for (var i = 0; i < row.RowValues.Count; i++)
                {
                    var value = row.RowValues[i];
                    var errorValue = row.ErrorValues[i];
                    if (row.CellContentCanBeShown[i])
                    {
                        if (table.HasRestriction)
                        {
                            sb.AppendLine("<td class=\"SelectDataTableCell HasRestriction\">" + value + "</td>");
                        }
                        else
                        {
                            sb.AppendLine("<td class=\"SelectDataTableCell " + errorValue + "\">" + value + "</td>");
                        }
                    }
                    else
                    {
                        sb.AppendLine("<td class=\"" + errorValue + "\"></td>");
                    }
                }
                sb.AppendLine("</tr>");
            }

            sb.AppendLine("</table>");
            sb.AppendLine("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the style for the current row and flips the flag for the next one; starting from
        /// false, rows go Odd, Even, Odd and so on.
        /// </summary>
        private string GetNextRowStyle(ref bool isEvenRow)
        {
            var nextStyle = isEvenRow ? "EvenTableRow" : "OddTableRow";
            isEvenRow = !isEvenRow;
            return nextStyle;
        }

        /// <summary>
        /// Builds a six-column table of motor options; each value is inserted through AppendFormat,
        /// so its ToString text is used as is. An empty list still yields the heading and the
        /// column header row.
        /// </summary>
        private string GetMotorCodesHtml(List<MotorCodeViewModel> motorCodes)
        {
            StringBuilder motorCodeBuilder = new StringBuilder();

            motorCodeBuilder.Append("<div class=\"ReportBorderedSection\">");

            motorCodeBuilder.Append("<h2>[key.MotorOptionsCAPS]</h2>");
            motorCodeBuilder.Append("<table class=\"MotorCodesTable\">");
            motorCodeBuilder.Append("<thead>");
            motorCodeBuilder.Append("<td>[key.MotorCode]</td><td>[key.PowerSupply]</td><td>[key.NominalVoltage], V</td>");
            motorCodeBuilder.Append("<td>[key.StartConnection]</td><td>[key.DolConnection]</td><td>[key.AmpsFactor]</td>");
            motorCodeBuilder.Append("</thead>");

            foreach (var motorCode in motorCodes)
            {
                motorCodeBuilder.Append("<tr>");
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.MotorCode);
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.PowerSupply);
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.NominalVoltage);
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.StartConnection);
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.DolConnection);
                motorCodeBuilder.AppendFormat("<td>{0}</td>", motorCode.AmpsFactor);
                motorCodeBuilder.Append("</tr>");
            }

            motorCodeBuilder.Append("</table>");

            motorCodeBuilder.Append("</div>");

            return motorCodeBuilder.ToString();
        }

        /// <summary>
        /// Writes a solid colour swatch and its label. The four Generate…EnvelopeKeyItem helpers
        /// share this markup and differ only in the swatch's class and inline style.
        /// </summary>
        private string GenerateEnvelopeKeyItem(string colour, string key)
        {
            var keyItemBuilder = new StringBuilder();

            keyItemBuilder.Append("<div class=\"EnvelopeKeyItem\">\n");
            keyItemBuilder.Append("<div class=\"EnvelopeKeyColourBox\" style=\"background-color:");
            keyItemBuilder.Append(colour);
            keyItemBuilder.Append("\"></div>\n");
            keyItemBuilder.Append("<span class=\"EnvelopeKeyText\">");
            keyItemBuilder.Append(key);
            keyItemBuilder.Append("</span>\n");
            keyItemBuilder.Append("</div>\n");

            return keyItemBuilder.ToString();
        }

        /// <summary>
        /// The colour fills the background behind a small repeating embedded PNG pattern, and a 2px
        /// border in the same colour outlines the swatch.
        /// </summary>
        private string GenerateHatchedEnvelopeKeyItem(string colour, string key)
        {
            var keyItemBuilder = new StringBuilder();

            keyItemBuilder.Append("<div class=\"EnvelopeKeyItem\">\n");
            keyItemBuilder.Append("<div class=\"EnvelopeKeyHatchedBox\" style=\"background: ");
            keyItemBuilder.Append(colour);
            keyItemBuilder.Append(" url(data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAYAAACp8Z5+AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAyZpVFh0WE1MOmNvbS5hZG9iZS54bXAAAAAAADw/eHBhY2tldCBiZWdpbj0i77u/IiBpZD0iVzVNME1wQ2VoaUh6cmVTek5UY3prYzlkIj8+IDx4OnhtcG1ldGEgeG1sbnM6eD0iYWRvYmU6bnM6bWV0YS8iIHg6eG1wdGs9IkFkb2JlIFhNUCBDb3JlIDUuNi1jMDY3IDc5LjE1Nzc0NywgMjAxNS8wMy8zMC0yMzo0MDo0MiAgICAgICAgIj4gPHJkZjpSREYgeG1sbnM6cmRmPSJodHRwOi8vd3d3LnczLm9yZy8xOTk5LzAyLzIyLXJkZi1zeW50YXgtbnMjIj4gPHJkZjpEZXNjcmlwdGlvbiByZGY6YWJvdXQ9IiIgeG1sbnM6eG1wPSJodHRwOi8vbnMuYWRvYmUuY29tL3hhcC8xLjAvIiB4bWxuczp4bXBNTT0iaHR0cDovL25zLmFkb2JlLmNvbS94YXAvMS4wL21tLyIgeG1sbnM6c3RSZWY9Imh0dHA6Ly9ucy5hZG9iZS5jb20veGFwLzEuMC9zVHlwZS9SZXNvdXJjZVJlZiMiIHhtcDpDcmVhdG9yVG9vbD0iQWRvYmUgUGhvdG9zaG9wIENDIDIwMTUgKFdpbmRvd3MpIiB4bXBNTTpJbnN0YW5jZUlEPSJ4bXAuaWlkOkNBNkRBNkI3QjMyMTExRTdCODUzRDMzMEIyNjY1QjlGIiB4bXBNTTpEb2N1bWVudElEPSJ4bXAuZGlkOkNBNkRBNkI4QjMyMTExRTdCODUzRDMzMEIyNjY1QjlGIj4gPHhtcE1NOkRlcml2ZWRGcm9tIHN0UmVmOmluc3RhbmNlSUQ9InhtcC5paWQ6Q0E2REE2QjVCMzIxMTFFN0I4NTNEMzMwQjI2NjVCOUYiIHN0UmVmOmRvY3VtZW50SUQ9InhtcC5kaWQ6Q0E2REE2QjZCMzIxMTFFN0I4NTNEMzMwQjI2NjVCOUYiLz4gPC9yZGY6RGVzY3JpcHRpb24+IDwvcmRmOlJERj4gPC94OnhtcG1ldGE+IDw/eHBhY2tldCBlbmQ9InIiPz4Mlkl1AAAAJElEQVR42mL8//8/AxCACRBg/A8RYYQJwgQYYILIAmBBgAADALOZEfY/1FYAAAAAAElFTkSuQmCC)");
            keyItemBuilder.Append(" repeat scroll center center; ");
            keyItemBuilder.AppendFormat("border: 2px solid {0};", colour);
            keyItemBuilder.Append("\"></div>\n");
            keyItemBuilder.Append("<span class=\"EnvelopeKeyText\">");
            keyItemBuilder.Append(key);
            keyItemBuilder.Append("</span>\n");
            keyItemBuilder.Append("</div>\n");

            return keyItemBuilder.ToString();
        }

        /// <summary>
        /// Only the bottom border colour is set inline; the dashed look is left to the
        /// EnvelopeKeyDashedItem class in the style sheet.
        /// </summary>
        private string GenerateDashedEnvelopeKeyItem(string colour, string key)
        {
            var keyItemBuilder = new StringBuilder();

            keyItemBuilder.Append("<div class=\"EnvelopeKeyItem\">\n");
            keyItemBuilder.Append("<div class=\"EnvelopeKeyDashedItem\" style=\"border-bottom-color:");
            keyItemBuilder.Append(colour);
            keyItemBuilder.Append("\"></div>\n");
            keyItemBuilder.Append("<span class=\"EnvelopeKeyText\">");
            keyItemBuilder.Append(key);
            keyItemBuilder.Append("</span>\n");
            keyItemBuilder.Append("</div>\n");

            return keyItemBuilder.ToString();
        }

        /// <summary>
        /// A horizontal line swatch; its shape comes from the EnvelopeKeyColourLine class.
        /// </summary>
        private string GenerateNarrowEnvelopeKeyItem(string colour, string key)
        {
            var keyItemBuilder = new StringBuilder();

            keyItemBuilder.Append("<div class=\"EnvelopeKeyItem\">\n");
            keyItemBuilder.Append("<div class=\"EnvelopeKeyColourLine\" style=\"background-color:");
            keyItemBuilder.Append(colour);
            keyItemBuilder.Append("\"></div>\n");
            keyItemBuilder.Append("<span class=\"EnvelopeKeyText\">");
            keyItemBuilder.Append(key);
            keyItemBuilder.Append("</span>\n");
            keyItemBuilder.Append("</div>\n");

            return keyItemBuilder.ToString();
        }

        /// <summary>
        /// A vertical line swatch, used for the max-power line; its shape comes from the
        /// EnvelopeKeyColourVerticalLine class.
        /// </summary>
        private string GenerateVerticalEnvelopeKeyItem(string colour, string key)
        {
            var keyItemBuilder = new StringBuilder();

            keyItemBuilder.Append("<div class=\"EnvelopeKeyItem\">\n");
            keyItemBuilder.Append("<div class=\"EnvelopeKeyColourVerticalLine\" style=\"background-color:");
            keyItemBuilder.Append(colour);
            keyItemBuilder.Append("\"></div>\n");
            keyItemBuilder.Append("<span class=\"EnvelopeKeyText\">");
            keyItemBuilder.Append(key);
            keyItemBuilder.Append("</span>\n");
            keyItemBuilder.Append("</div>\n");

            return keyItemBuilder.ToString();
        }

        /// <summary>
        /// Fills the {subcooling} and {subcooling_unit} placeholders in HTML that has already been
        /// generated; no [key.…] tokens are replaced here. The custom conditions on
        /// non-transcritical systems take subcooling from the project conditions. Every other case
        /// reads the first data sheet table for cond, so that table list must not be empty. Both
        /// paths call ToRoundedString(1) without passing DecimalSeparator.
        /// </summary>
        public string ReplaceKeysFromLanguageFile(Guid currentUserId, string reportHtml, StandardCondition cond)
        {
            var subcooling = string.Empty;
            var subcoolingUnit = string.Empty;

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            if ((cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv) && !conditions.IsTranscrit)
            {
                subcooling = conditions.Subcooling.GetValueOrDefault().ToRoundedString(1);
                subcoolingUnit = conditions.TempDiffUnit;
            }
            else
            {
                var tables = ViewModelFactory.GetDataSheetTablesForCurrentProject(currentUserId, cond);
                subcooling = tables.Tables[0].SubCooling.ToRoundedString(1);
                subcoolingUnit = tables.Tables[0].TempDiffUnit;
            }

            reportHtml = reportHtml.Replace("{subcooling}", subcooling);
            reportHtml = reportHtml.Replace("{subcooling_unit}", subcoolingUnit);

            return reportHtml;
        }

        /// <summary>
        /// Builds the Sepr page header document. The left side holds a program key, the software,
        /// data and refrigerant property versions, and the right side the generation date. Both
        /// style sheets are included, SeprReportStyle after ReportStyle. The variable named footer
        /// holds this header's version text.
        /// </summary>
        public string GenerateSeprReportPageHeader(Guid currentUserId)
        {
            var pageHeader = new StringBuilder();

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);

            var footer = "[key.SoftwareVersion]: " + SoftwareVersion + "<br />" + "[key.DataVersion] " + VersionManager.GetDataVersion() + "<br />" + "[key.ThermoProp]:<br /> " + conditions.PrimaryRefrigerant.VersionInfo;

            pageHeader.AppendLine("<html><head>");
            pageHeader.AppendLine("<style type=\"text/css\">");
            pageHeader.AppendLine(ReportStyle);
            pageHeader.AppendLine(SeprReportStyle);
            pageHeader.AppendLine("</style></head><body>");
            pageHeader.AppendLine("<div class=\"ReportPageHeaderContent SeprHeaderContent\">");
            pageHeader.AppendLine("<div class=\"ReportPageHeaderLeft\">");
            pageHeader.Append("[key.SelectDesktop], ");
            pageHeader.Append(footer);
            pageHeader.AppendLine("</div><div class=\"ReportPageHeaderRight\">");
            // Every character other than the date fields is literal here, unlike the "/" in the
            // data sheet footer format.
            pageHeader.Append(DateTime.Now.ToString("yyyy-MM-dd"));
            pageHeader.AppendLine("</div></div>");
            pageHeader.AppendLine("</body></html>");

            return pageHeader.ToString();
        }

        /// <summary>
        /// Shorthand for standard (non-custom) results with no extra message.
        /// </summary>
        public string GenerateSeprReportHtml(Guid currentUserId)
        {
            return GenerateSeprReportHtml(currentUserId, false, string.Empty);
        }

        /// <summary>
        /// Lays out the Sepr results as a div-based table. It writes a title, a header line with
        /// model and refrigerant, and a column header row. One row per result item follows, then
        /// fixed rows for other items and a contact row. The LT and MT value columns appear only
        /// when the results have data for them. Every row builder gets the same two flags, so the
        /// columns line up.
        /// </summary>
        public string GenerateSeprReportHtml(Guid currentUserId, bool isCustom, string additionalMessage)
        {
            var reportBuilder = new StringBuilder();

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);

            var seprResults = ViewModelFactory.GetSeprResultsForCurrentProject(currentUserId, isCustom);

            reportBuilder.AppendLine("<html><head>");
            reportBuilder.AppendLine("<style type=\"text/css\">");
            reportBuilder.AppendLine(ReportStyle);
            reportBuilder.AppendLine(SeprReportStyle);
            reportBuilder.AppendLine("</style></head><body>");

            reportBuilder.Append("<div class=\"ReportContainer\">");

            reportBuilder.Append("<div class=\"SeprHeaderTitle\">SEPR-Report EN 13215:2016 E</div>");
            // header
            reportBuilder.Append("<div class=\"SeprHeader\">");
            reportBuilder.Append("<div class=\"SeprHeaderLeft\">[key.Model]: ");
            reportBuilder.Append(conditions.BaseModel.Name);
            reportBuilder.Append("</div><div class=\"SeprHeaderCenter\">[key.Refrigerant]: ");
            reportBuilder.Append(conditions.PrimaryRefrigerant.Name);
            // Custom results follow UseMidPoint even for non-glide refrigerants. Standard results
            // give mid-point only for glide refrigerants not set to use dew.
            if (isCustom)
            {
                if (conditions.UseMidPoint)
                {
                    reportBuilder.Append(" [key.MidPoint]");
                }
                else
                {
                    reportBuilder.Append(" [key.DewPoint]");
                }
            }
            else
            {
                if (conditions.PrimaryRefrigerant.IsGlide && !conditions.PrimaryRefrigerant.UseDewForGlide)
                {
                    reportBuilder.Append(" [key.MidPoint]");
                }
                else
                {
                    reportBuilder.Append(" [key.DewPoint]");
                }
            }
            reportBuilder.Append("</div><div class=\"SeprHeaderRight\">[key.SI]</div></div>");

            // data table
            reportBuilder.Append("<div class=\"SeprDataTable\">");

            // data table header
            reportBuilder.Append("<div class=\"SeprDataHeaderRow\">");
            reportBuilder.Append("<div class=\"SeprDataCell Column1\">[key.Item]</div>");
            reportBuilder.Append("<div class=\"SeprDataCell Column2\">[key.Symbol]</div>");
            if (seprResults.HasLt) reportBuilder.Append("<div class=\"SeprDataCell Column3\">[key.ValueLt]</div>");
            if (seprResults.HasMt) reportBuilder.Append("<div class=\"SeprDataCell Column4\">[key.ValueMt]</div>");
            reportBuilder.Append("<div class=\"SeprDataCell Column5\">[key.Unit]</div>");
            reportBuilder.Append("</div>");

            // data table items
            foreach (var item in seprResults.Items)
            {
                // Section-header items become a full-width row carrying the item's unit and its
                // subcooling and speed details; all other items become a normal row.
                reportBuilder.Append(item.IsSectionHeader? GetSeprCalculationHeaderRow(item, seprResults.HasLt, seprResults.HasMt, item.Unit, item.SubcoolingDetails, item.SpeedDetails) :
                                                            GetSeprCalculationRow(item, seprResults.HasLt, seprResults.HasMt));
            }

            reportBuilder.Append("<div class=\"SeprDataSectionHeaderRow\">");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell ColumnAll\">[key.OtherItems]</div>");
            reportBuilder.Append("</div>");
            reportBuilder.Append("<div class=\"SeprDataRow\">");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column1\">[key.CapacityControl]</div>");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column2\">{0}</div>", string.Empty);
            // With both LT and MT present, capacity control sits in Column3x, one value for both
            // columns; otherwise it goes in Column3.
            if (seprResults.HasLt && seprResults.HasMt)
            {
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column3x\">{0}</div>", seprResults.CapacityControl);
            }
            else
            {
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", seprResults.CapacityControl);
            }
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", string.Empty);
            reportBuilder.Append("</div>");

            // The degradation coefficient row appears only if some present column does not use
            // COP. For example, HasLt with UsesCopLt true plus HasMt with UsesCopMt false shows
            // the row. Both present columns are then filled, including the one that uses COP.
            if ((seprResults.HasLt && !seprResults.UsesCopLt) || (seprResults.HasMt && !seprResults.UsesCopMt))
            {
                reportBuilder.Append("<div class=\"SeprDataRow\">");
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column1\">[key.DegredationCoefficient]</div>");
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column2\">Cds</div>");
                if (seprResults.HasLt) reportBuilder.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", seprResults.DegredationCoefficientLt);
                if (seprResults.HasMt) reportBuilder.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", seprResults.DegredationCoefficientMt);
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", string.Empty);
                reportBuilder.Append("</div>");
            }
            reportBuilder.Append("<div class=\"SeprDataRow\">");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column1\">[key.UnitSuctionLineTemp]</div>");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column2\">t11</div>");
            // Format argument {1} adds "x" to the class when both columns exist, giving Column3x
            // so one value covers both.
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column3{1}\">{0}</div>", seprResults.UsedSGR, (seprResults.HasLt && seprResults.HasMt ? "x" : ""));
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", seprResults.UsedSuctionUnit);
            reportBuilder.Append("</div>");

            // The liquid receiver row is skipped when its preformatted value is null or empty.
            if (!string.IsNullOrEmpty(seprResults.LiquidReceiverPressure))
            {
                reportBuilder.Append("<div class=\"SeprDataRow\">");
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column1\">[key.LiquidReceiverAbsPressure]</div>");
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column2\">pLR</div>");
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column3{1}\">{0}</div>", seprResults.LiquidReceiverPressure, (seprResults.HasLt && seprResults.HasMt ? "x" : ""));
                reportBuilder.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", seprResults.LiquidReceiverPressureUnit);
                reportBuilder.Append("</div>");
            }

            reportBuilder.Append("<div class=\"SeprContactDataRow\">");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column1b\">[key.ContactDetails]</div>");
            reportBuilder.AppendFormat("<div class=\"SeprDataCell Column2345\">[key.VelledexContactInfo]</div>");
            reportBuilder.Append("</div>");

            // additionalMessage is inserted as raw HTML inside the data table div, after the
            // contact row.
            if (!string.IsNullOrEmpty(additionalMessage))
            {
                reportBuilder.Append(additionalMessage);
            }

            reportBuilder.Append("</div>"); //data table

            reportBuilder.Append("</body></html>");

            return reportBuilder.ToString();
        }

        /// <summary>
        /// Writes one data row. The LT and MT cells follow the flags, and values are preformatted
        /// strings from the view model.
        /// </summary>
        private string GetSeprCalculationRow(SeprDataItemViewModel item, bool hasLt, bool hasMt)
        {
            var rowBuilder = new StringBuilder();

            rowBuilder.Append("<div class=\"SeprDataRow\">");
            rowBuilder.AppendFormat("<div class=\"SeprDataCell Column1\">{0}</div>", item.Item);
            rowBuilder.AppendFormat("<div class=\"SeprDataCell Column2\">{0}</div>", item.Symbol);
            if (hasLt) rowBuilder.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", item.LtValue);
            if (hasMt) rowBuilder.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", item.MtValue);
            rowBuilder.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", item.Unit);
            rowBuilder.Append("</div>");

            return rowBuilder.ToString();
        }

        /// <summary>
        /// Writes a full-width section header: the item text, one value and the unit, then
        /// subcooling and speed details, each after a comma when present. Only one value is shown,
        /// and MT overrides LT when both exist. Example: hasLt and hasMt true, LtValue "-35" and
        /// MtValue "-10" give "Item -10 unit".
        /// </summary>
        private string GetSeprCalculationHeaderRow(SeprDataItemViewModel item, bool hasLt, bool hasMt, string unit, string subcoolDetails, string speedDetails)
        {
            var rowBuilder = new StringBuilder();

            var subCellValue = string.Empty;
            if (hasLt) subCellValue = item.LtValue;
            if (hasMt) subCellValue = item.MtValue;

            rowBuilder.Append("<div class=\"SeprDataSectionHeaderRow\">");
            rowBuilder.AppendFormat("<div class=\"SeprDataCell ColumnAll\">{0} {1} {2}", item.Item, subCellValue, unit);
            if (!string.IsNullOrEmpty(subcoolDetails))
            {
                rowBuilder.AppendFormat(", {0}", subcoolDetails);
            }
            if (!string.IsNullOrEmpty(speedDetails))
            {
                rowBuilder.AppendFormat(", {0}", speedDetails);
            }
            rowBuilder.Append("</div>");
            rowBuilder.Append("</div>");

            return rowBuilder.ToString();
        }

        /// <summary>
        /// Writes the author block: a name and company line, a comma-joined address, phone and
        /// email, each line ending in a break, with the last break trimmed. Checks use
        /// IsNullOrWhiteSpace and null strings append nothing, so null fields are accepted except
        /// Country, which is trimmed.
        /// </summary>
        private string GetUserDetailsHtml(UserDetailsViewModel userDetails)
        {
            var userDetailsBuilder = new StringBuilder();

            userDetailsBuilder.Append("<div class=\"ReportBorderedSection\">");

            userDetailsBuilder.Append("[key.AuthorName]: ");
            // Joining with a space and then trimming leaves no stray space when the first name or
            // surname is missing; if both are missing the name is empty.
            var name = userDetails.FirstName + " " + userDetails.Surname;
            name = name.Trim();
            if (!string.IsNullOrWhiteSpace(name) || !string.IsNullOrWhiteSpace(userDetails.Company))
            {
                userDetailsBuilder.Append(name);
                if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(userDetails.Company))
                {
                    userDetailsBuilder.Append(", ");
                }
                userDetailsBuilder.Append(userDetails.Company);
                userDetailsBuilder.Append("<br />");
            }

            // Each part is appended before it is tested, so a whitespace-only part is written but
            // gets no separator. Example: "L1", "", "", postcode "P1" and country "" give "L1, P1,
            // ", trimmed to "L1, P1".
            var addressBuilder = new StringBuilder();
            addressBuilder.Append(userDetails.AddressLine1);
            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine1))
            {
                addressBuilder.Append(", ");
            }
            addressBuilder.Append(userDetails.AddressLine2);
            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine2))
            {
                addressBuilder.Append(", ");
            }
            addressBuilder.Append(userDetails.AddressLine3);
            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine3))
            {
                addressBuilder.Append(", ");
            }
            addressBuilder.Append(userDetails.Postcode);
            if (!string.IsNullOrWhiteSpace(userDetails.Postcode))
            {
                addressBuilder.Append(", ");
            }
            addressBuilder.Append(userDetails.Country.Trim());
            if (addressBuilder.ToString().EndsWith(", "))
            {
                addressBuilder.Remove(addressBuilder.Length - 2, 2);
            }
            // The address and its break are skipped only when nothing at all was appended.
            if (addressBuilder.Length > 0)
            {
                userDetailsBuilder.Append(addressBuilder.ToString());
                userDetailsBuilder.Append("<br/>");
            }

            if (!string.IsNullOrWhiteSpace(userDetails.PhoneNumber))
            {
                userDetailsBuilder.AppendFormat("[key.Phone]:  {0}", userDetails.PhoneNumber);
                userDetailsBuilder.Append("<br />");
            }
            if (!string.IsNullOrWhiteSpace(userDetails.EmailAddress))
            {
                userDetailsBuilder.AppendFormat("[key.Email]:  {0}", userDetails.EmailAddress);
                userDetailsBuilder.Append("<br />");
            }
            // Removes the six-character "<br />" after the last line, so the block does not end in
            // an empty line.
            if (userDetailsBuilder.ToString().EndsWith("<br />"))
            {
                userDetailsBuilder.Remove(userDetailsBuilder.Length - 6, 6);
            }

            userDetailsBuilder.Append("</div>");

            return userDetailsBuilder.ToString();
        }
    }
}
