/*
 * Binds a XAML-compiled page to its report base class by exposing the web view declared in the
 * markup.
 */
using NorbeVio.Controls;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MultipleDevicesReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultipleDevicesReportView : ReportViewBase
    {
        public MultipleDevicesReportView()
        {
            // CustomWebView1 stays null until this call builds the markup.
            InitializeComponent();
        }

        /// <summary>
        /// Fulfils the base class's abstract or virtual web view member with the control declared
        /// in the XAML.
        /// </summary>
        public override CustomWebView VebView => CustomWebView1;
    }
}
