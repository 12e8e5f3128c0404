/*
 * Code-behind for a compiled XAML report view that hands its web view to the base class through
 * the overridden VebView property.
 */
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ServiceReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceReportView : NorbeVio.Controls.ReportViewBase
    {
        public ServiceReportView()
        {
            // Loads the XAML that creates CustomWebView1, so VebView returns null until this runs.
            InitializeComponent();
        }

        public override NorbeVio.Controls.CustomWebView VebView => this.CustomWebView1;
    }
}
