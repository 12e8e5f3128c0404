/*
 * Code-behind for the circuit list report page: it loads its compiled XAML and hands the report
 * base class its web view through VebView.
 */
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CircuitListReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircuitListReportView : ReportViewBase
    {
        public CircuitListReportView()
        {
            InitializeComponent();

        }
        public override CustomWebView VebView => CustomWebView1;


    }
}
