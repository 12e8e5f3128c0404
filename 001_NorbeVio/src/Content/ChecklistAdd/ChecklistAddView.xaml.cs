/*
 * When the list view loads, this code copies the view model's selected item onto the list, groups
 * the items by Category and then collapses every group except the no-category one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.ChecklistAdd
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistAddView : StackLayout

    {
        public ChecklistAddView()
        {
            InitializeComponent();
        }

        private async void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // The cast throws if the list's BindingContext is not a ChecklistAddViewModel.
            var viewModel = (ChecklistAddViewModel)ListView.BindingContext;
            ListView.SelectedItem = viewModel.SelectedItem;

            ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "Category"
            });

            await Task.Delay(100);

            // Each group key is cast to string, so a non-string key would throw.
            foreach (var result in ListView.DataSource.Groups.Where(result => (string)result.Key != SharedStrings.ChecklistAdd_NoCategory))
            {
                ListView.CollapseGroup(result);

            }
        }
    }
}
