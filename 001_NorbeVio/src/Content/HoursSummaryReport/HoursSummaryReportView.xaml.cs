/*
 * Code-behind for a compiled XAML report view; it loads the markup and gives the base report view
 * the web view declared there.
 */
using NorbeVio.Controls;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursSummaryReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursSummaryReportView : ReportViewBase
    {
        public HoursSummaryReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the markup's CustomWebView1, which InitializeComponent assigns in the
        /// constructor.
        /// </summary>
        public override CustomWebView VebView => CustomWebView1;
    }
}
