/*
 * Code-behind for an address list view built on SortableListView. Its constructor only loads the
 * view's compiled XAML layout, so all behaviour comes from the XAML and the base class.
 */
using NorbeVio.Bll.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control;
using NorbeVio.Helpers;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Addresses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressListContentView : SortableListView
    {
        public AddressListContentView()
        {
            InitializeComponent();
        }
    }
}
