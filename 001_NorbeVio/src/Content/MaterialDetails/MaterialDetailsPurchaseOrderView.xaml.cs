/*
 * Code-behind for a compiled-XAML absolute layout view, whose only logic is a constructor that
 * builds the element tree declared in its XAML markup.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Controls.Form;
using NorbeVio.Converters;
using NorbeVio.Core.Composition;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialDetailsPurchaseOrderView : AbsoluteLayout
    {        
        public MaterialDetailsPurchaseOrderView()
        {
            // Creates and attaches the children declared in XAML; without this call the layout
            // stays empty.
            InitializeComponent();
        }
    }
}
