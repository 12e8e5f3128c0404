/*
 * Code-behind for a compiled XAML report page that exposes the markup's CustomWebView1 control
 * through the overridden VebView property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderSummaryReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderSummaryReportView : Controls.ReportViewBase
	{
		public OrderSummaryReportView()
		{
			InitializeComponent();           
        }

        /// <summary>
        /// Returns null until InitializeComponent has assigned the XAML-named field.
        /// </summary>
        public override Controls.CustomWebView VebView => CustomWebView1;
    }
}
