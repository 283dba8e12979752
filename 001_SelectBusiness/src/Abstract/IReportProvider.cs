/*
 * Fetches a ReportFileViewModel for a user by report Guid.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IReportProvider
    {
        ReportFileViewModel GetReport(Guid userId, Guid reportId);
    }
}
