/*
 * Code-behind for the installation list view. The constructor only calls InitializeComponent,
 * which builds the content declared in XAML, compiled ahead of time because of XamlCompilation.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationListUserControl
    {
        public InstallationListUserControl()
        {
            InitializeComponent();
        }
    }
}
