/*
 * Code-behind for a XAML-defined view, compiled at build time; its constructor only builds the
 * declared controls.
 */
using NorbeVio.Controls.Form;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersView
    {
        public TimersView()
        {
            InitializeComponent();
        }
    }
}
