/*
 * Builds the contact list view from its compiled XAML and supplies the XAML-declared list control
 * to its shared base class.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Contacts.ContactList {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactListView : Shared.ListViewBase {
        public ContactListView () {
            InitializeComponent ();
        }
        /// <summary>
        /// Returns the list named ListView in the XAML wherever ListViewBase code reads
        /// ListViewControl.
        /// </summary>
        public override SfListView ListViewControl => ListView;
    }
}
