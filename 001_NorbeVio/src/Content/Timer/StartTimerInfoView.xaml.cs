/*
 * Code-behind for a compiled XAML view, whose constructor only builds the controls declared in its
 * markup.
 */
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartTimerInfoView
    {
        public StartTimerInfoView()
        {
            InitializeComponent();
        }
    }
}
