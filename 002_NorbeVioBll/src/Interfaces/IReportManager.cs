using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Managers.Reports;
using NorbeVio.Core.Services.PhoneMessaging;

namespace NorbeVio.Bll.Interfaces
{
    /// <summary>
    /// Generic report contract; the type parameter carries what each report kind needs to build its
    /// xml.
    /// </summary>
    public interface IReportManager<ReportParameters>
    {
        /// <summary>
        /// Returns a prefix that will be the beginning of a file name for the report pdf.
        /// </summary>
        /// <returns>The file name prefix.</returns>
        string GetFileNamePrefix();

        /// <summary>
        /// Returns a prefix that will be the beginning of a file name for the short report pdf.
        /// </summary>
        /// <returns>The file name prefix.</returns>
        string GetShortFileNamePrefix();

        /// <summary>
        /// Builds an xml containing report data.
        /// </summary>
        /// <param name="parameters">The object containing values necessary to generate the xml.</param>
        /// <param name="typeId">Checklist's type id (only used when ChecklistReportManager is passed as the generic arg).</param>
        /// <param name="customXslt">Policy for loading xslt. Can load xslt assigned in ReportDefinition or default one.</param>
        Task<ReportData> GenerateReportXmlAsync(ReportParameters parameters, int typeId, bool customXslt);

        /// <summary>
        /// Returns an xslt file used to generate a html to show the report to the user.
        /// </summary>
        /// <exception cref="NoReportDefinitionException">Thrown when xslt file is not attached to checklist type and default version does not exist.</exception>
        /// <exception cref="ReportException">Thrown when getting new xslt file from server gone wrong or no xslt exist at all (both pre-installed and on the server).</exception>
        /// <returns>The local xslt file info.</returns>
        Task<XsltFileInfo> GetReportXsltAsync(int typeId);

        /// <summary>
        /// Returns the file name of an xslt template file that is bundled with the application (and placed in the assets folder).
        /// </summary>
        string GetXsltAssetName();

        /// <summary>
        /// Load jpg pictures from files and assigns them to report data. Do not load pictures that are not used in xml.
        /// </summary>
        /// <param name="reportData">The report data.</param>
        Task LoadUsedImagesAsync(ReportData reportData);

        /// <summary>
        /// Recipients offered when the report for the given order is sent by email.
        /// </summary>
        IEnumerable<EmailRecipient> GetEmailRecipients(int orderId);
    }
}
