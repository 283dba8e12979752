/*
 * Declares builders that return report HTML as strings, keyed by user id: a project report, a pack
 * report, a data sheet for a StandardCondition and a Sepr report. Headers, bodies and footers are
 * separate methods for callers to assemble into a page. Each footer has an overload that takes an
 * additional message.
 */
namespace SelectBusiness.Abstract
{
    using System;

    using SelectBusiness.SelectObjects;
    using SelectBusiness.ViewModels;

    public interface IReportHtmlGenerator
    {
        string GenerateReportPageHeader(string brand);

        string GenerateReportPageFooter();

        string GenerateReportPageFooter(string additionalMessage);

        string GenerateReportHtml(Guid currentUserId, bool includeProjectDetails);

       /// <summary>
       /// Generates the Pack report
       /// </summary>
       /// <param name="currentUserId"></param>
       /// <param name="pack"></param>
       /// <param name="requiredCapacity">In W</param>
       /// <returns></returns>
        string GeneratePackReportHtml(Guid currentUserId, PackViewModel pack, double requiredCapacity, bool includeProjectDetails);

        string GenerateDataSheetPageHeader(Guid currentUserId, StandardCondition cond, string brand);

        string GenerateDataSheetPageFooter();

        string GenerateDataSheetPageFooter(string additionalMessage);

        string GenerateDataSheetHtml(Guid currentUserId, StandardCondition cond);

        string GenerateSeprReportPageHeader(Guid currentUserId);

        string GenerateSeprReportHtml(Guid currentUserId);

        string GenerateSeprReportHtml(Guid currentUserId, bool isCustom, string additionalMessage);

        /// <summary>
        /// Takes HTML that has already been generated and returns a new string, so a generator call
        /// must come first.
        /// </summary>
        string ReplaceKeysFromLanguageFile(Guid currentUserId, string reportHtml, StandardCondition cond);

        /// <summary>
        /// Returns the cover as raw bytes rather than HTML.
        /// </summary>
        byte[] GetReportCover();
    }
}
