using System;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls
{
    /// <inheritdoc />
    /// <summary>
    /// Radio view item model.
    /// </summary>
    public class RadioItemModel : ViewModelBase, ICheckableViewModel
    {
        #region [Fields]
        
        private bool _checked;

        #endregion
        #region [Properties]

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:NorbeVio.Controls.RadioItemModel"/> is checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Returning early when the value is unchanged keeps re-assignments of the same
                // value from raising PropertyChanged or ItemChecked, so re-checking an item does
                // not notify listeners again.
                if (value == _checked) return;                
                _checked = value;
                OnPropertyChanged(nameof(Checked));
                // ItemChecked fires only on the transition to true, after PropertyChanged, so
                // listeners such as a group clearing other items see the updated state; unchecking
                // raises no ItemChecked.
                if (value) OnItemChecked();
            }
        }
        
        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }

        #endregion
        #region [Events]

        /// <summary>
        /// Occurs when item checked.
        /// </summary>
        public event EventHandler ItemChecked;        
        
        /// <summary>
        /// Raises the item checked event.
        /// </summary>
        protected virtual void OnItemChecked()
        {
            // Null-conditional invoke makes raising safe when no handler is attached.
            ItemChecked?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
