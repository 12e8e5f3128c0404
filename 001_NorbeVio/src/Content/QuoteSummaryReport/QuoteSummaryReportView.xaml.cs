/*
 * Code-behind for a XAML-compiled report view that hands its base class the markup's web view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteSummaryReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteSummaryReportView : Controls.ReportViewBase
    {
        public QuoteSummaryReportView ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Overrides the base member so the base class reaches CustomWebView1 from the XAML.
        /// </summary>
        public override Controls.CustomWebView VebView => CustomWebView1;
    }
}
