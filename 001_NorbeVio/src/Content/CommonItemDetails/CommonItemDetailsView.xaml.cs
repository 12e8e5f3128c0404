using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemDetails
{
    /// <summary>
    /// Details of one checklist item or service task; the checklist and service task screens derive
    /// from it and keep its layout.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonItemDetailsView : AbsoluteLayout
    {
        public CommonItemDetailsView()
        {
            InitializeComponent();
        }
    }
}
