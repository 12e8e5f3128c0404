/*
 * Report view compiled from XAML that passes its markup-declared web view to ReportViewBase
 * through the VebView override.
 */
using Xamarin.Forms.Xaml;
using NorbeVio.Controls;

namespace NorbeVio.Content.ChecklistReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistReportView : ReportViewBase
    {
        public ChecklistReportView()
        {
            // Builds the XAML controls, including CustomWebView1; VebView returns null before this
            // runs.
            InitializeComponent();
        }

        public override CustomWebView VebView => CustomWebView1;
    }
}
