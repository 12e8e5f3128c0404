/*
 * Code-behind for a filter view whose layout is declared in compiled XAML; the code only builds
 * that markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Core.Composition;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.HoursSummaryReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursSummaryReportFilterView : AbsoluteLayout
    {
        public HoursSummaryReportFilterView()
        {
            // Builds the children declared in the XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
