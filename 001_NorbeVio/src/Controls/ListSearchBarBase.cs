/*
 * Grid base for list search bars that adds a SearchBarFocusBehavior and can focus the subclass's
 * entry.
 */
using NorbeVio.Behaviors;
using NorbeVio.Controls.Form;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public abstract class ListSearchBarBase : Grid
    {
        protected abstract SearchEntryBox SearchTextControl { get; }

        protected ListSearchBarBase()
        {
            Behaviors.Add(new SearchBarFocusBehavior());
        }

        public void SetFocus()
        {
            // Focuses only after layout gives a positive size and when an entry exists.
            if (Width > 0 && Height > 0)
            {
                SearchTextControl?.Focus();
            }
        }

    }
}
