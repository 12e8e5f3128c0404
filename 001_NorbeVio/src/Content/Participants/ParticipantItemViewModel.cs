/*
 * Wraps a ParticipantItemModel as a list row, reading most values straight from the model and
 * writing IsMainParticipant and IsChanged back into it. The row text combines the back-office id
 * and name through a formatter, and the icon is chosen from the participant status. The menu
 * support object is handed on to the base list item.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Participants
{
    public class ParticipantItemViewModel : BaseListItemViewModel
    {
        #region Fields

        private readonly ParticipantItemModel _model;

        /// <summary>
        /// Set once in the constructor and passed to the formatter with the back-office id and
        /// name, so Text follows this flag.
        /// </summary>
        public bool _showEmployeeId;
        #endregion

        #region Constructor

        public ParticipantItemViewModel(IListItemMenuSupport menuSupport, ParticipantItemModel model, bool showEmployeeId) : base(menuSupport)
        {
            _model = model;
            _showEmployeeId = showEmployeeId;
        }
      
        #endregion

        #region Properties  

        public int Id => _model.Id;

        public string Text => TextFormatters.EmployeeFormatting(_model.BackOfficeId, _model.Name, _showEmployeeId);

        /// <summary>
        /// Maps each listed status to a graphics resource; any other status, including
        /// NotParticipant, falls through to an empty string.
        /// </summary>
        public string Icon
        {
            get
            {
                switch (_model.Status)
                {
                    case Bll.Enums.ParticipantStatus.NotSyncronized:
                        return Resource.Graphics.Controls.ValidationWarning;

                    case Bll.Enums.ParticipantStatus.ReceivedNoRegistrationYet:
                        return ListItem.NoRegistrations;

                    case Bll.Enums.ParticipantStatus.Finished:
                        return ListItem.ListItemOrderStatusIsFinished;

                    case Bll.Enums.ParticipantStatus.ActiveRegistrationsMade:
                        return ListItem.ActiveRegistrations;

                    case Bll.Enums.ParticipantStatus.OrderRejected:
                        return Menu.Reject;
                }

                return string.Empty;
            }
        }
        public ParticipantItemModel Model => _model;

        public bool IsMainParticipant
        {
            get { return _model.IsMainParticipant; }
            // Writes through to the model and raises a change notification so bound views refresh.
            set
            {
                _model.IsMainParticipant = value;
                OnPropertyChanged(nameof(IsMainParticipant));
            }
        }

        public bool Exists => _model.Exists;
        /// <summary>
        /// True for every status except NotParticipant, the status that also gets no icon.
        /// </summary>
        public bool ShowParticipantStatus => _model.Status != Bll.Enums.ParticipantStatus.NotParticipant;

        public string PhoneNumber => _model.PhoneNumber;

        public bool HasPhoneNumber => !string.IsNullOrEmpty(_model.PhoneNumber);

        public bool IsChanged
        {
            get { return _model.IsChanged; }
            // Writes straight into the model without raising a change notification, unlike
            // IsMainParticipant.
            set { _model.IsChanged =value; }

        } 
        #endregion
    }
}
