using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using NorbeVio.Bll.Constants;
using NorbeVio.Content.QuickList;
using NorbeVio.Core.Enums;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

namespace NorbeVio.Content.QuickList
{
    /// <summary>
    /// A <see cref="AbsoluteLayout"/> which contains the whole layout which allows to edit an existing item 
    /// on the quick list. The values are bound to the view model, whose commands cancel or submit the edit.
    /// Its only responsibility is the displaying of its elements.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListItemEditView : AbsoluteLayout
    {

        /// <summary>
        /// Constructor of <see cref="QuickListItemEditView"/>
        /// </summary>
        public QuickListItemEditView ()
        {
            // Loads the compiled XAML and builds the child controls; no bindings resolve until a
            // BindingContext exposing the bound members such as CancelCommand, SubmitCommand and
            // Amount is assigned.
            InitializeComponent ();
        }

    }
}
