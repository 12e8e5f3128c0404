/*
 * Code-behind for a content view built from compiled XAML; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Mail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MailView : ContentView
    {
        public MailView()
        {
            InitializeComponent();
        }
    }
}
