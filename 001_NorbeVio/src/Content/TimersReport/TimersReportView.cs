/*
 * Code-behind for a compiled XAML report page that gives the base view its declared web view.
 */
using NorbeVio.Controls;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TimersReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersReportView : ReportViewBase
    {
        public TimersReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CustomWebView1 is set by InitializeComponent, so this returns it only after the
        /// constructor has run.
        /// </summary>
        public override CustomWebView VebView => CustomWebView1;
    }
}
