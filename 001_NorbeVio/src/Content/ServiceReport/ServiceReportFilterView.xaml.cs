/*
 * Code-behind for a XAML-compiled AbsoluteLayout view; the constructor only loads its markup
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ServiceReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceReportFilterView : AbsoluteLayout
    {
        public ServiceReportFilterView()
        {
            InitializeComponent();
        }
    }
}
