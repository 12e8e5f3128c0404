/*
 * Refreshes the list's selection highlight whenever the view is invalidated, whichever way
 * navigation went, and then finishes at once.
 */
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.AbsenceList
{
    public partial class AbsenceListView : IInvalidatableView
    {

        public AbsenceListView()
        {
            InitializeComponent();
        }

        #region IInvalidatableView
        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Returns an already completed task, so awaiting callers continue synchronously; the
            // false result is hidden behind the plain Task type.
            return Task.FromResult(false);
        }
        #endregion
    }
}
