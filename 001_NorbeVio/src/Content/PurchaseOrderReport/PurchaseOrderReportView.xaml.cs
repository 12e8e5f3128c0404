/*
 * Code-behind for a compiled XAML report page that gives ReportViewBase its web view control.
 */
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrderReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderReportView : ReportViewBase
    {
        public PurchaseOrderReportView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Exposes CustomWebView1, which InitializeComponent creates from the XAML, through the
        /// VebView override.
        /// </summary>
        public override CustomWebView VebView => CustomWebView1;
    }
}
