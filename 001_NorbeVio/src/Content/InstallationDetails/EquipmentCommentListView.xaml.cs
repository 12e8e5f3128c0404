/*
 * Code-behind for a XAML-compiled list view that hands its Syncfusion list control, declared in
 * the markup, to ListViewBase through an overridden property.
 */
using System.Runtime.CompilerServices;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentCommentListView: ListViewBase
    {
        public EquipmentCommentListView()
        {
            // Loads the compiled XAML and assigns the ListView1 field that ListViewControl
            // returns.
            InitializeComponent();
        }

        /// <summary>
        /// Code written against ListViewBase reaches this view's SfListView through this override.
        /// </summary>
        public override Syncfusion.ListView.XForms.SfListView ListViewControl
        {
            get
            {
                return ListView1;
            }
        }
    }
}
