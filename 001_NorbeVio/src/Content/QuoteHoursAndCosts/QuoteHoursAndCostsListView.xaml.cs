/*
 * Loads a compiled XAML layout and hands its Syncfusion list control to the shared ListViewBase.
 */
using NorbeVio.Controls;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.Graphics;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteHoursAndCosts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteHoursAndCostsListView : ListViewBase
    {
        public QuoteHoursAndCostsListView() : base() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the base class the SfListView held in ListView, so it is only usable after
        /// InitializeComponent has run.
        /// </summary>
        public override SfListView ListViewControl => ListView;
    }
}
