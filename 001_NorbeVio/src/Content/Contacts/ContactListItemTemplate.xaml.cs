/*
 * Defines a list cell whose content comes entirely from its build-time compiled XAML.
 */
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactListItemTemplate : ViewCell
    {
        public ContactListItemTemplate()
        {
            // Named XAML children stay null until this builds the view.
            InitializeComponent();
        }
    }
}
