/*
 * Wraps one Circuit as a row of its parent circuits list, copying its number, description and
 * protection type into display properties at construction and deriving a cable text and an integer
 * sort key. Edit mode and tap handling go through the parent, so each row follows the parent's
 * current state and command.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.DocumentEdit
{
    public class DocumentCircuitsListItemViewModel : BaseListItemViewModel
    {
        private readonly DocumentCircuitsListViewModel _parent;

        public DocumentCircuitsListItemViewModel(DocumentCircuitsListViewModel parent, Circuit circuit) : base(parent)
        {
            InnerModel = circuit;

            _parent = parent;

            Number = circuit.CircuitNo;
            Description = circuit.Description;
            ProtectionType = circuit.ProtectionType;
            CableProperties = GetCableProperties(circuit.CableSize, circuit.ProtectionNominalCurrent);

            int sortingNumber;

            // Keeps only digits and dots before parsing: "C12" gives 12, but "1.2" keeps its dot,
            // fails to parse, and leaves the key at 0.
            int.TryParse(Regex.Replace(circuit.CircuitNo, "[^0-9.]", ""), out sortingNumber);

            SortingNumber = sortingNumber;
        }

        public int SortingNumber
        {
            get;
            set;
        }

        public string Number
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string ProtectionType
        {
            get;
            set;
        }

        public string CableProperties
        {
            get;
            set;
        }

        public bool IsEditMode
        {
            get
            {
                // Read from the parent on each access rather than stored, so rows track the
                // parent's mode.
                return _parent.IsEditMode;
            }
        }

        public Circuit InnerModel
        {
            get;
        }

        /// <summary>
        /// Joins the parts with a comma: size "2.5" and 16 give "2.5 mm2, 16 A", and size alone
        /// gives "2.5 mm2". Null or zero for both gives an empty string.
        /// </summary>
        string GetCableProperties(string cableSize, double? protectionNominalCurrent)
        {
            string cableProperties = string.Empty;

            if (cableSize != null && NumberHelper.GetDouble(cableSize) != 0.0d)
            {
                cableProperties = cableSize + " mm2";
            }

            if (protectionNominalCurrent != null && protectionNominalCurrent != 0.0d)
            {
                if (!string.IsNullOrEmpty(cableProperties))
                {
                    cableProperties += ", ";
                }

                cableProperties += string.Format("{0} A", protectionNominalCurrent);
            }

            return cableProperties;
        }

        protected override async Task ProcessTappedAsync()
        {
            // A tap does nothing when the parent has no command; otherwise this row is passed as
            // the argument.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
    }
}
