/*
 * Describes one participant of an order. Id, Status and Exists are fixed at construction, while
 * the name, phone and flags stay editable. DisplayName is recomputed from BackOfficeId and Name on
 * every read, using a formatting flag chosen when the instance is built.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class ParticipantItemModel
    {
        public int Id { get; }

        public ParticipantStatus Status { get; }

        public bool Exists { get; }

        public bool IsMainParticipant { get; set; }

        public string PhoneNumber { get; set; }

        public string BackOfficeId { get; set; }

        public string Name { get; set; }

        public bool IsChanged { get; set; }

        /// <summary>
        /// This flag is set only by the constructors and has no setter. Changing how DisplayName
        /// formats therefore means building a new instance, for example with the copy constructor.
        /// </summary>
        private bool _showEmployeeId;

        public string DisplayName => TextFormatters.EmployeeFormatting(BackOfficeId, Name, _showEmployeeId);

        public ParticipantItemModel(int id, int status, bool exists, bool isMainParticipant, bool showEmployeeId)
        {
            Id = id;
            // The int is cast without a range check, so a number with no matching
            // ParticipantStatus member is kept as that raw value.
            Status = (ParticipantStatus) status;
            Exists = exists;
            IsMainParticipant = isMainParticipant;
            _showEmployeeId = showEmployeeId;
        }

        /// <summary>
        /// Copies every public value except IsChanged, which starts false, and takes a fresh
        /// showEmployeeId. The same participant can thus be shown with a different DisplayName
        /// format.
        /// </summary>
        public ParticipantItemModel(ParticipantItemModel model, bool showEmployeeId)
        {
            Id = model.Id;
            Name = model.Name;
            Status = model.Status;
            Exists = model.Exists;
            IsMainParticipant = model.IsMainParticipant;
            BackOfficeId = model.BackOfficeId;
            _showEmployeeId = showEmployeeId;
            PhoneNumber = model.PhoneNumber;
        }

        /// <summary>
        /// MemberwiseClone keeps IsChanged and the formatting flag. Every field is a value type or
        /// an immutable string, so the copy can be edited without touching the original.
        /// </summary>
        public ParticipantItemModel Clone()
        {
            return (ParticipantItemModel) MemberwiseClone();
        }
    }
}
