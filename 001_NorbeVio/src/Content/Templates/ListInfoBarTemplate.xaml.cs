/*
 * Code-behind for a XAML-compiled template that extends Controls.ListInfoBar and builds its
 * declared content when constructed.
 */
using NorbeVio.Resource.LocalizedStrings;
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListInfoBarTemplate : Controls.ListInfoBar
    {
        public ListInfoBarTemplate()
        {
            // Loads the XAML-declared layout; without this call the template shows none of its
            // markup.
            InitializeComponent();
        }
    }
}
