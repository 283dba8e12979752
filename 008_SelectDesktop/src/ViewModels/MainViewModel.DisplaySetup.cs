/*
 * Prepares and refreshes what the main view model displays: the search filter, preset tooltips and
 * buttons, result tables, drawings, technical data, accessories, motor codes, version texts and
 * the operating envelope image. Most methods take a view model from the business layer, translate
 * its keys through LanguageTranslator for the language in the application settings, and publish
 * the result into properties. Drawings load on a background thread, where DrawingName decides
 * whether a finished load is still wanted and DrawingLoaded marks completion. Envelope legend
 * visibility is kept in VisibleEnvelopes across redraws: SetupEnvelope restores it and
 * GenerateEnvelopeImage writes it back before rendering. SetupTables must fill TableNames before
 * UpdateTables relies on its first entry.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Tools;
using SelectDesktop.Windows;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Public Methods

        /// <summary>
        /// Restores the search filter stored for the current user when one exists; otherwise builds
        /// a fresh filter from the refrigerants and power supplies the factory reports as
        /// available.
        /// </summary>
        public void SetupSearchFilter()
        {
            var savedFilter = ViewModelFactory.GetSearchFilterDetails(UserDetails.UserId);
            if (savedFilter == null)
            {
                // Apply a default filter on the open list of base models.
                SearchFilter = new SearchFilterViewModel(ViewModelFactory.GetAvailableRefrigerants(), ViewModelFactory.GetAvailablePowerSupplies());
            }
            else
            {
                SearchFilter = savedFilter;
                // Only a restored filter turns the model-name box on; the default branch leaves
                // ShowModelNameFilterBox as it was.
                ShowModelNameFilterBox = true;
            }
        }
        #endregion

        #region "Protected Methods"

        /// <summary>
        /// Picks the low, medium and high temperature tooltip texts by translating a key chosen
        /// from the product group, the refrigerant flag and the standard flag. Components takes
        /// precedence over every other argument; after that isR744 selects the R744 keys, and
        /// ariSelected chooses between the AHRI and EN key families.
        /// </summary>
        protected void SetPresetToolTips(bool ariSelected, ProductGroup view, Boolean isR744, Boolean isHeating)
        {
            // The Obbemex group uses the condensing-unit hints whatever the refrigerant or standard.
            // isHeating is not used by this method.
            if (view == ProductGroup.Components)
            {
                LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetCU]");
                MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.MediumTemperaturePresetCU]");
                HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.HighTemperaturePresetCU]");
            }
            else if (isR744)
            {
                if (ariSelected)
                {
                    // Only the low-temperature tooltip has a booster variant, and only when
                    // IsNewCoolLTBooster is set and CycleOptionSelection is 0; any other cycle
                    // option falls back to the plain R744 key.
                    if (IsNewCoolLTBooster && CycleOptionSelection == 0)
                    {
                        LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetAHRIBoosterR744]");
                    }
                    else
                    {
                        LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetAHRIR744]");
                    }
                    MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.MediumTemperaturePresetAHRIR744]");
                    HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.HighTemperaturePresetAHRIR744]");
                }
                else
                {
                    // Same booster rule as the AHRI branch, using the EN keys.
                    if (IsNewCoolLTBooster && CycleOptionSelection == 0)
                    {
                        LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetENBoosterR744]");
                    }
                    else
                    {
                        LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetENR744]");
                    }
                    MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.MediumTemperaturePresetENR744]");
                    HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.HighTemperaturePresetENR744]");
                }
            }
            else
            {
                // Non-R744 keys have no booster variant, so the cycle settings play no part here.
                if (ariSelected)
                {
                    LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetAHRI]");
                    MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.MediumTemperaturePresetAHRI]");
                    HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.HighTemperaturePresetAHRI]");
                }
                else
                {
                    LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.LowTemperaturePresetEN]");
                    MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.MediumTemperaturePresetEN]");
                    HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.HighTemperaturePresetEN]");
                }
            }
        }

        /// <summary>
        /// Derives the Asercom preset state from the conditions. Availability needs the preset to
        /// exist and the operating conditions to lie inside its envelope; selection also needs
        /// ValidForAsercomPreset and no midpoint use. For example, available in-envelope conditions
        /// with UseMidPoint set give an available but unselected preset.
        /// </summary>
        protected void SetupAsercomButton(ConditionsSettingsViewModel conditionsSettings)
        {
            if (conditionsSettings.BaseModelIndex != null)
            {
                IsAsercomPresetAvailable = conditionsSettings.AsercomPresetAvailable && conditionsSettings.OpCondsInAsercomEnvelope;
                IsAsercomPreset = conditionsSettings.ValidForAsercomPreset
                    && conditionsSettings.AsercomPresetAvailable
                    && conditionsSettings.OpCondsInAsercomEnvelope
                    && !conditionsSettings.UseMidPoint;
            }
            else
            {
                // Without a base model index neither flag can be set.
                IsAsercomPreset = false;
                IsAsercomPresetAvailable = false;
            }
            // Copied whatever the base model index, so the envelope status stays current even when
            // the preset flags are forced off.
            OpCondsInAsercomEnvelope = conditionsSettings.OpCondsInAsercomEnvelope;
        }

        /// <summary>
        /// Mirrors ValidForObbemexPreset only when a base model index is present; otherwise the
        /// preset is off.
        /// </summary>
        protected void SetupObbemexButton(ConditionsSettingsViewModel conditionsSettings)
        {
            if (conditionsSettings.BaseModelIndex != null)
            {
               IsObbemexPreset = conditionsSettings.ValidForObbemexPreset;
            }
            else
            {
                IsObbemexPreset = false;
            }
        }

        /// <summary>
        /// Publishes new tables and rebuilds the list of table names, keeping the previous
        /// selection when a table with the same internal name still exists.
        /// </summary>
        protected void SetupTables(TablesViewModel tables)
        {
            TableData = tables;
            this.HasTranscriticalTable = tables.HasTranscriticalTable;
            // Held so the selection can be matched by name against the rebuilt entries after the
            // list is cleared.
            var prevTable = SelectedTable;

            TableNames.Clear();

            foreach (TableViewModel table in TableData.Tables)
            {
                // The label is the translated display name followed by the unit, with a comma
                // between them unless the view parameter is "Current" or the unit is blank. For
                // example "Capacity" with unit "kW" gives "Capacity, kW", while the same table
                // with view parameter "Current" gives "Capacity kW". The untranslated DisplayName
                // is passed as the second argument, and UpdateTables finds tables by comparing
                // DisplayName with the entry's InternalName.
                TableNameViewModel tableName = new TableNameViewModel(
                        String.Format(@"{0}" + (table.ViewParameter.Equals("Current") || String.IsNullOrEmpty(table.Unit.Trim()) ? "" : ",") + @" {1}",
                            LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, table.DisplayName),
                            table.Unit),
                        table.DisplayName);
                TableNames.Add(tableName);
                // If no new entry has the old internal name, SelectedTable keeps the old entry;
                // UpdateTables then finds no table for it and shows an empty panel.
                if (prevTable != null && String.Equals(tableName.InternalName, prevTable.InternalName))
                {
                    SelectedTable = tableName;
                }
            }
            UpdateTables();
        }

        /// <summary>
        /// Builds the XAML content for the selected table, or an empty StackPanel when there are no
        /// tables or none whose DisplayName equals the selected InternalName.
        /// </summary>
        protected void UpdateTables()
        {
            if (TableData != null && TableData.Tables.Count > 0)
            {
                // Defaults to the first name, which relies on SetupTables having filled TableNames
                // for the same TableData; an empty list would make this index fail.
                if (SelectedTable == null)
                {
                    SelectedTable = TableNames[0];
                }
                Boolean found = false;

                TableViewModel table = TableData.Tables.FirstOrDefault(t => t.DisplayName.Equals(SelectedTable.InternalName));

                if (table != null)
                {
                    TableXaml = XamlFactory.GetTableContent(table);
                    found = true;
                }
                
                if (!found)
                {
                    TableXaml = new StackPanel();
                }
            }
            else
            {
                TableXaml = new StackPanel();
            }
        }

        /// <summary>
        /// Starts a background load only when the drawing's display name differs from the one
        /// already shown; the same name just marks loading as finished, and an empty name clears
        /// the drawing.
        /// </summary>
        protected void SetupDrawing(DrawingViewModel drawing)
        {
            if (drawing.DisplayName.Length > 0)
            {
                try
                {
                    // DrawingName is set before the thread starts because LoadDrawingFromFile
                    // compares against it to discard results from superseded loads.
                    if (drawing.DisplayName != DrawingName)
                    {
                        DrawingName = drawing.DisplayName;
                        _drawingFileName = drawing.FileName;
                        // Cleared here and set back to true by LoadDrawingFromFile once the
                        // current load ends.
                        DrawingLoaded = false;
                        Thread loaderThread = new Thread(new ParameterizedThreadStart(LoadDrawingFromFile));
                        loaderThread.Name = "Drawing Loader Thread";
                        // A background thread does not keep the process alive, so a load still
                        // running cannot block shutdown.
                        loaderThread.IsBackground = true;
                        loaderThread.Start(drawing);
                    }
                    else
                    {
                        DrawingLoaded = true;
                    }
                }
                catch (Exception e)
                {
                    // Failures while starting the load are logged and leave no drawing, with
                    // loading marked finished so nothing waits on it.
                    e.ToDebugLog();
                    DrawingPdf = null;
                    DrawingLoaded = true;
                    DrawingName = null;
                }
            }
            else
            {
                DrawingPdf = null;
                DrawingLoaded = true;
                DrawingName = null;
            }

            // The 3D drawings are not prepared in background
            Drawing3dName = drawing.Drawing3dName;
        }

        /// <summary>
        /// This runs on the loader thread. DrawingPdf and DrawingLoaded are assigned from that
        /// thread, not the UI thread. If an older load finishes after a newer one was requested,
        /// its result is discarded.
        /// </summary>
        protected void LoadDrawingFromFile(Object parameter)
        {
            // Anything other than a DrawingViewModel clears the drawing and still marks loading as
            // finished.
            if (parameter is DrawingViewModel)
            {
                DrawingViewModel drawing = (DrawingViewModel)parameter;
                // An exception from LoadDrawing is logged and leaves no drawing shown.
                Stream pdf = null;
                try
                {
                    pdf = ImageProvider.LoadDrawing(drawing);
                }
                catch (Exception e)
                {
                    e.ToDebugLog();
                }
                // When DrawingName has moved on, the method returns without touching DrawingPdf or
                // DrawingLoaded; the newer load sets both.
                if (drawing.DisplayName != DrawingName)
                {
                    return;
                }
                // pdf is still null here when LoadDrawing threw.
                DrawingPdf = pdf;
            }
            else
            {
                DrawingPdf = null;
            }
            
            // Update the flag that the drawing loading has finished
            DrawingLoaded = true;
            
        }

        /// <summary>
        /// Replaces each of the five item lists of the technical data with translated copies, then
        /// publishes the object through TechData. Names are looked up under "TechData" plus the
        /// item name and descriptions under "TechDataDesc" plus the item name.
        /// </summary>
        protected void SetupTechData(TechnicalDataViewModel techData)
        {
            List<TechItemViewModel> newItems = new List<TechItemViewModel>();
            foreach (var mechItem in techData.MechanicalData)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechData" + mechItem.Name);
                String descr = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataDesc" + mechItem.Name);
                // A translation result equal to the lookup key is treated as a missing description
                // and becomes an empty string. For example an item named "Weight" with no
                // "TechDataDescWeight" entry gets a blank description, while its name is whatever
                // "TechDataWeight" returns.
                newItems.Add(new TechItemViewModel(name,
                    mechItem.Value,
                    descr.Equals("TechDataDesc" + mechItem.Name) ? "" : descr
                    ));
            }
            // The lists are assigned back onto the incoming object, so the caller's
            // TechnicalDataViewModel is changed in place.
            techData.MechanicalData = newItems;

            newItems = new List<TechItemViewModel>();
            foreach (var item in techData.ElectricalData)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechData" + item.Name);
                String descr = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataDesc" + item.Name);
                newItems.Add(new TechItemViewModel(name,
                    item.Value,
                    descr.Equals("TechDataDesc" + item.Name) ? "" : descr
                    ));
            }
            techData.ElectricalData = newItems;
            // Default header; the block below may override it, so this assignment must come first.
            techData.ElectricalDataHeader = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ElectricalDataCompressor");

            newItems = new List<TechItemViewModel>();
            foreach (var item in techData.TubeDiameterData)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechData" + item.Name);
                String descr = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataDesc" + item.Name);
                newItems.Add(new TechItemViewModel(name,
                    item.Value,
                    descr.Equals("TechDataDesc" + item.Name) ? "" : descr
                    ));
            }
            techData.TubeDiameterData = newItems;

            newItems = new List<TechItemViewModel>();
            foreach (var item in techData.DesignPressureData)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechData" + item.Name);
                String descr = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataDesc" + item.Name);
                newItems.Add(new TechItemViewModel(name,
                    item.Value,
                    descr.Equals("TechDataDesc" + item.Name) ? "" : descr
                    ));
            }
            techData.DesignPressureData = newItems;

            newItems = new List<TechItemViewModel>();
            foreach (var item in techData.MinRequiredSystemData)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechData" + item.Name);
                String descr = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataDesc" + item.Name);
                newItems.Add(new TechItemViewModel(name,
                    item.Value,
                    descr.Equals("TechDataDesc" + item.Name) ? "" : descr
                    ));
            }
            techData.MinRequiredSystemData = newItems;

            if (SelectedBaseModel != null)
            {
                // With a base model selected and IsNonHlrCondensingUnit set, the header switches
                // from the compressor wording to the general electrical data key.
                if (IsNonHlrCondensingUnit)
                {
                    techData.ElectricalDataHeader = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ElectricalData");
                }
            }

            TechData = techData;
        }

        /// <summary>
        /// Translates accessory names and values, both looked up with the "Acc" prefix, into new
        /// items built with a zero decimal and this view model's DecimalSeparator, then attaches
        /// the spare-parts link state and publishes through Accessories.
        /// </summary>
        protected void SetupAccessories(AccessoriesViewModel accessories)
        {
            List<TechItemViewModel> newItems = new List<TechItemViewModel>();
            foreach (var item in accessories.AccessoriesIncluded)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Acc" + item.Name);
                String value = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Acc" + item.Value);
                newItems.Add(new TechItemViewModel(name, value, 0M, DecimalSeparator));
            }
            accessories.AccessoriesIncluded = newItems;

            newItems = new List<TechItemViewModel>();
            foreach (var item in accessories.AccessoriesOptional)
            {
                String name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Acc" + item.Name);
                String value = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Acc" + item.Value);
                newItems.Add(new TechItemViewModel(name, value, 0M, DecimalSeparator));
            }
            accessories.AccessoriesOptional = newItems;

            // The link and its availability come from this view model, not from the incoming
            // accessories.
            accessories.SparePartsUrl = SparePartsUrl;
            accessories.SparePartsUrlAvailable = SparePartsUrlAvailable;
            Accessories = accessories;
        }

        /// <summary>
        /// Refills the existing MotorCodes collection rather than replacing it, so anything holding
        /// that instance sees the new codes; items are added as given and in order.
        /// </summary>
        protected void SetupMotorCodes(List<MotorCodeViewModel> motorCodes)
        {
            MotorCodes.Clear();
            foreach (var code in motorCodes)
            {
                MotorCodes.Add(code);
            }
        }

        /// <summary>
        /// Each text is a "[key.…]" token followed by a value, and the whole string goes to
        /// GetTranslatedText, so the translator receives the key together with the appended version
        /// text.
        /// </summary>
        protected void SetupVersionInfo()
        {
            // The software version combines the executing assembly's version with the build
            // configuration name.
            SoftwareVersionInfo = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.SoftwareVersion]: " + Assembly.GetExecutingAssembly().GetName().Version + " " + Config.BuildConfiguration);
            DataVersionInfo = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.DataVersion]: " + VersionManager.GetDataVersion());
            ASEREPVersionInfo = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.AserepVersion]: " + VersionManager.GetASEREPVersion());
            // Uses the same ASEREP version as the line above, under a different key.
            ASEREPVersionMoreInfo = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.AserepVersionMoreInfo]: " + VersionManager.GetASEREPVersion());
        }

        #endregion "Protected Methods"

        #region "Private Methods"

        /// <summary>
        /// Writes the current settings of this view model into the project for the user and units,
        /// then, outside loading, marks the model as updated.
        /// </summary>
        public void UpdateConditionsAndFamilies()
        {
            ProjectManager.UpdateCurrentProject(this, UserDetails.UserId, UserDetails.Units);

            // While a project is loading, the project is still saved, but the model is not marked
            // as updated and the Obbemex column reset is held back.
            if (!_loadingInProgress)
            {
                ModelUpdated = true;

                // The flag is cleared before the reset runs, so each request causes one reset; a
                // request raised during loading waits for the first call after loading ends.
                if (_resetObbemexFamilySelectedColumns)
                {
                    _resetObbemexFamilySelectedColumns = false;
                    ResetObbemexSelectedColumns();
                }
            }
        }

        /// <summary>
        /// Re-calculate the envelope to fit a new size.
        /// </summary>
        /// <param name="width">The new envelope width.</param>
        /// <param name="height">The new envelope height.</param>
        public void UpdateEnvelopeImage(int width, int height)
        {
            // The size is stored even when a dimension is zero or negative, so a later redraw uses
            // it; only a positive size triggers SetupEnvelope. For example 400 by 0 is recorded
            // but draws nothing.
            EnvelopeWidth = width;
            EnvelopeHeight = height;
            if (EnvelopeWidth > 0 && EnvelopeHeight > 0)
            {
                SetupEnvelope();
            }
        }

        public void UpdateSoundImage(int width, int height)
        {
        }

        /// <summary>
        /// Handle IsVisible changes for envelope legend items.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Event arguments.</param>
        protected void EnvelopeKeyItem_VisibleChanged(object sender, EventArgs e)
        {
            // Regenerating also copies every legend item's new visibility into VisibleEnvelopes.
            GenerateEnvelopeImage();
        }

        /// <summary>
        /// Rebuilds the envelope legend from the key the factory returns for the current project,
        /// restoring each item's visibility from VisibleEnvelopes by envelope index, then renders
        /// the image. Because the store persists across calls, an envelope the user hid stays
        /// hidden after the project is recalculated.
        /// </summary>
        protected void SetupEnvelope()
        {
            EnvelopeKeyViewModel envelopeKey = ViewModelFactory.GetEnvelopeKeyForCurrentProject(UserDetails.UserId);

            // Translate the key for the max power line
            if (envelopeKey.HasMaxPowerLine)
            {
                envelopeKey.MaxPowerLineKey = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, envelopeKey.MaxPowerLineKey);
            }
            
            // Clear out the old envelope key items
            EnvelopeKeyItems.Clear();

            // Create one legend item for each entry in the envelope key
            foreach (EnvelopeKeyItemViewModel item in envelopeKey.EnvelopeKeys)
            {
                DesktopEnvelopeKeyItemViewModel desktopEnvelopeKeyItem = new DesktopEnvelopeKeyItemViewModel(item);
                // Translate the key item's display name
                desktopEnvelopeKeyItem.KeyName = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, desktopEnvelopeKeyItem.KeyName);

                // If the envelope's visibility status already is stored => get the visibility status from the store
                if (VisibleEnvelopes.ContainsKey(desktopEnvelopeKeyItem.EnvelopeIndex))
                {
                    // IsVisible is set before the handler below is attached, so restoring the
                    // stored value does not trigger a redraw for each item.
                    desktopEnvelopeKeyItem.IsVisible = VisibleEnvelopes[desktopEnvelopeKeyItem.EnvelopeIndex];
                }
                else
                {
                    // Otherwise the envelope is visible by default
                    desktopEnvelopeKeyItem.IsVisible = true;
                }

                // Enable the notification to update the set visibility status
                desktopEnvelopeKeyItem.IsVisibleChanged += EnvelopeKeyItem_VisibleChanged;
                EnvelopeKeyItems.Add(desktopEnvelopeKeyItem);
            }

            EnvelopeKey = envelopeKey;
            // Regenerate the envelope image
            GenerateEnvelopeImage();
        }

        /// <summary>
        /// Stores the current legend visibility, asks the generator for a bitmap of EnvelopeWidth
        /// by EnvelopeHeight on white with 12-pixel Arial text, and converts it into a WPF
        /// BitmapImage.
        /// </summary>
        protected void GenerateEnvelopeImage()
        {
            // Update the visibility status store
            foreach (DesktopEnvelopeKeyItemViewModel desktopEnvelopeKeyItem in this.EnvelopeKeyItems)
            {
                // Indexer assignment adds or overwrites, so new envelope indexes are added and
                // known ones updated.
                VisibleEnvelopes[desktopEnvelopeKeyItem.EnvelopeIndex] = desktopEnvelopeKeyItem.IsVisible;
            }

            Bitmap bmp = EnvelopeBitmapGenerator.GetEnvelopeImageForCurrentProject(UserDetails.UserId, EnvelopeWidth, EnvelopeHeight, Color.White, 
                    new Font("Arial", 12, GraphicsUnit.Pixel), null, true, VisibleEnvelopes);
            // A null bitmap from the generator clears the displayed image.
            if (bmp != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    bmp.Save(stream, ImageFormat.Bmp);
                    // Save leaves the stream at its end; rewinding lets the BitmapImage read from
                    // the start.
                    stream.Position = 0;
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = stream;
                    // OnLoad makes the image read the whole stream during EndInit, which lets the
                    // using block dispose the stream straight afterwards.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    EnvelopeImage = bitmapImage;
                }
            }
            else
            {
                EnvelopeImage = null;
            }
        }
        #endregion "Private Methods"
    }
}
