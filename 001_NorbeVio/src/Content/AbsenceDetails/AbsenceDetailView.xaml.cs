/*
 * Code-behind for a XAML view based on AbsoluteLayout, with its markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Core.Enums;
using NorbeVio.Bll.Constants;

namespace NorbeVio.Content.AbsenceDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsenceDetailView : AbsoluteLayout
    {
        public AbsenceDetailView()
        {
            // Builds the child elements declared in the XAML, so it must run before any of them is
            // used.
            InitializeComponent();
        }
    }
}
