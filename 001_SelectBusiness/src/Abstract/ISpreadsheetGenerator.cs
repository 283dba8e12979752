/*
 * Declares exporters that turn view models into text: CSV for polynomials, coefficients, tables,
 * pack selection, selection lists and annual running cost, plus a TSV form of the selection list
 * for the clipboard. Most methods come in pairs, one without and one with a softwareVersion
 * string. Every export takes dataVersion, so each output can carry version stamps.
 * GenerateDataFrameTableReport differs: it returns rows as a list and updates a row counter passed
 * by ref.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface ISpreadsheetGenerator
    {
        string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion);
        string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion, string softwareVersion);
        
        /// <summary>
        /// This longest overload adds additionalMessage and places it before dataVersion, so
        /// positional string arguments must follow this order, which differs from the shorter
        /// overloads.
        /// </summary>
        string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string additionalMessage, string dataVersion, string softwareVersion);

        /// <summary>
        /// Coefficient exports also take a TemperatureRef, which the polynomial exports do not.
        /// </summary>
        string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string dataVersion);
        string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string dataVersion, string softwareVersion);

        string GenerateCoefficientCsv(PolynomialsViewModel polynomials, bool isGlide, TemperatureRef tempRef, string additionalMessage, string dataVersion, string softwareVersion);

        string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion);
        string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion, string softwareVersion);

        /// <summary>
        /// Takes a list of tables and a list of models, with one conditions object shared by all of
        /// them.
        /// </summary>
        string GenerateMultiTablesReportCsv(List<TablesViewModel> tables, ConditionsSettingsViewModel conditions, List<BaseModelViewModel> models, string dataVersion);
        string GenerateMultiTablesReportCsv(List<TablesViewModel> tables, ConditionsSettingsViewModel conditions, List<BaseModelViewModel> models, string dataVersion, string softwareVersion);

        string GeneratePackSelectionResult(PackViewModel pack, ConditionsSettingsViewModel conditions, string dataVersion);
        string GeneratePackSelectionResult(PackViewModel pack, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion);

        string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion);
        string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion);

        /// <summary>
        /// Returns rows rather than one string. rowCounter is passed by ref, so the value the
        /// implementer leaves in it is visible to the caller and can be fed into the next call.
        /// includeHeaders switches the header rows.
        /// </summary>
        List<string> GenerateDataFrameTableReport(DataFrameTableViewModel dataFrame, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, bool includeHeaders, ref int rowCounter);

        /// <summary>
        /// comparison is a second running cost view model. The pack variant adds a PackViewModel,
        /// and MeasurementUnits is the last argument in each.
        /// </summary>
        string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, MeasurementUnits units);
        string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units);
        string GeneratePackAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, PackViewModel pack, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units);

        string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion);
        /// <summary>
        /// Only this clipboard overload takes sortColumn, as an int.
        /// </summary>
        string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, int sortColumn, string dataVersion, string softwareVersion);

        /// <summary>
        /// Takes a count of asterisks and returns a legend string.
        /// </summary>
        string GenerateLegendIndicator(int numberOfAsterisk);
    }
}
