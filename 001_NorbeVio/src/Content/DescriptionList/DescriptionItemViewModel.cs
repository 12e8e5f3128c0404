/*
 * Wraps one description record as a bindable list row and hands taps back to the owning
 * description list view model. The list swaps in a fresh record through Update, which re-raises
 * change notifications so bound views reread the values. Key returns Id, so the list can match
 * rows to changed records by their record identifier.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.DescriptionList
{
    public class DescriptionItemViewModel: BaseListItemViewModel, IListItemWithKey
    {
        /// <summary>
        /// Not readonly, because Update replaces the wrapped record in place.
        /// </summary>
        private VDescriptionList _descriptionModel;
        private readonly DescriptionListViewModel
            _parent;

        public DescriptionItemViewModel(VDescriptionList descriptionModel, DescriptionListViewModel parent): base(parent)
        {
            _descriptionModel = descriptionModel;
            _parent = parent;
        }

        public int Id => _descriptionModel.IdBeskr;

        public DateTime DateAsDateTime => _descriptionModel.DatoDate;

        public string FormattedDate => DateHelper.GetDateStringWithOptionalYear(_descriptionModel.DatoDate, false, true, false);

        public string Text => _descriptionModel.Tekst;

        public bool IsInternal => _descriptionModel.Intern == 1;

        /// <summary>
        /// True only when FR_Ansatt is positive, so zero or a negative value both read as false.
        /// </summary>
        public bool OnlyMine => _descriptionModel.FR_Ansatt > 0;

        public int OrdreNummer => _descriptionModel.OrdreNummer;

        public void Update(VDescriptionList updatedModel)
        {
            _descriptionModel = updatedModel;

            Refresh();
        }

        private void Refresh()
        {
            OnPropertyChanged(nameof(IsInternal));
            OnPropertyChanged(nameof(OnlyMine));
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(FormattedDate));
            OnPropertyChanged(nameof(Id));
        }

        protected override async Task ProcessTappedAsync()
        {
            // A tap does nothing when the parent has no tap command set.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

        public int Key => Id;
    }
}
