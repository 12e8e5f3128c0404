/*
 * Code-behind for a Xamarin.Forms AbsoluteLayout whose content is defined in build-time-compiled
 * XAML; constructing it only loads that markup.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Controls;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteInfoUserControlView : Xamarin.Forms.AbsoluteLayout
    {
        public QuoteInfoUserControlView()
        {
            // Builds the XAML children, so constructor code that uses named elements must come
            // after this call.
            InitializeComponent();
        }
    }
}
