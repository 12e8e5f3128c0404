/*
 * Code-behind for the placeholder view; it only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.NotImplemented
{
    public partial class NotImplementedView : ContentView
    {
        public NotImplementedView()
        {
            InitializeComponent();
        }
    }
}
