using NorbeVio.Bll.Models.CircuitList;

namespace NorbeVio.Bll.Managers.Reports.CircuitListReport
{
    /// <summary>
    /// Input for the circuit list report. The manager reads only CircuitListDocument, so that
    /// property must be set, with its Installation, ShortCircuitValues and SiteData.
    /// </summary>
    public class CircuitListReportParameter
    {
        #region Properties

        /// <summary>
        /// Gets or sets a OrderId.
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// Gets or sets a DocumentId.
        /// It is needed for document report.
        /// </summary>
        public int DocumentId { get; set; }

        /// <summary>
        /// Gets or sets a details.
        /// </summary>
        public CircuitListDocument CircuitListDocument { get; set; }

        #endregion
    }
}
