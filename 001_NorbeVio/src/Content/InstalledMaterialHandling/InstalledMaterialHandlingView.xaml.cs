/*
 * Code-behind for a StackLayout whose child elements come from its paired XAML, compiled at build
 * time; the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using NorbeVio.Extensions;
using NorbeVio.Controls;

namespace NorbeVio.Content.InstalledMaterialHandling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstalledMaterialHandlingView : StackLayout
    {
        public InstalledMaterialHandlingView()
        {
            // This generated call builds the children declared in the XAML; without it the layout
            // stays empty.
            InitializeComponent();
        }
    }
}
