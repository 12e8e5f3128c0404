/*
 * Code-behind that loads a view's XAML, which is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialSearchView 
    {
        public MaterialSearchView ()
        {
            // Creates the elements declared in the XAML, so it must run before they are used.
            InitializeComponent ();
        }
    }
}
