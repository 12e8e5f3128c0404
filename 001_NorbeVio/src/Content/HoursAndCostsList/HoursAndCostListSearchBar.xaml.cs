/*
 * A list search bar for hours and costs, built from compiled XAML on top of ListSearchBarBase,
 * which exposes no search text entry control to its base class.
 */
using NorbeVio.Controls;
using NorbeVio.Core.Enums;
using NorbeVio.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostListSearchBar : ListSearchBarBase
    {
        #region Constructors

        public HoursAndCostListSearchBar()
        {
            //initialize component

            InitializeComponent();
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// The override returns null, so this search bar hands the base class no entry box for
        /// search text.
        /// </summary>
        protected override Controls.Form.SearchEntryBox SearchTextControl
        {
            get { return null; }
        }

        #endregion
    }
}
