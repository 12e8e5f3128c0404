/*
 * Code-behind for an AbsoluteLayout that only loads its compiled XAML when constructed.
 */
using NorbeVio.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteSummaryReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteSummaryReportSettingsView : AbsoluteLayout
    {
		public QuoteSummaryReportSettingsView ()
		{
			InitializeComponent ();
		}
	}
}
