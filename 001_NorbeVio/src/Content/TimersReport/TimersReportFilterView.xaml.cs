/*
 * Code-behind for a filter layout whose content is defined in XAML; the constructor only loads
 * that compiled markup.
 */
using NorbeVio.Bll.Managers.Reports.TimersReport;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TimersReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersReportFilterView : AbsoluteLayout
    {
        public TimersReportFilterView()
        {
            InitializeComponent();
        }
    }
}
