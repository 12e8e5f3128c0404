using NorbeVio.Content.HoursAndCostsDetails.Lines;
using NorbeVio.Controls;
using NorbeVio.Framework.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
        private BindingsWaitAllEventSync _bindingSync;

        public HoursAndCostDetailsView()
        {
            // Builds the markup-defined layout; run before touching any named child.
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            // The base call lets Xamarin.Forms pass the new binding context on to child elements
            // declared in markup.
            base.OnBindingContextChanged();
        }
    }
}
