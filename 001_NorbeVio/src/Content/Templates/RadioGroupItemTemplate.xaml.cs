/*
 * Data template whose content is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioGroupItemTemplate : DataTemplate
    {
        public RadioGroupItemTemplate()
        {
            // Loads the template's content from its XAML markup.
            InitializeComponent();
        }
    }
}
