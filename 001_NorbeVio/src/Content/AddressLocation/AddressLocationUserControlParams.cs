/*
 * Bundles the address model with the enabled and mandatory-field flags for the address location
 * control. The AddressModel overload wraps its input in a new AddressLocationModel.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.AddressLocation
{
    public class AddressLocationUserControlParams
    {
        public AddressLocationUserControlParams(AddressLocationModel model, bool isEnabled = true, bool isMandatoryFields = false)
        {
            Model = model;
            IsEnabled = isEnabled;
            IsMandatoryFields = isMandatoryFields;
        }

        /// <summary>
        /// This overload has no default for isEnabled, and IsMandatoryFields always stays false.
        /// </summary>
        public AddressLocationUserControlParams(AddressModel model, bool isEnabled)
        {
            Model = new AddressLocationModel(model);
            IsEnabled = isEnabled;
        }

        public AddressLocationModel Model { get; }
        public bool IsEnabled { get; }

        /// <summary>
        /// Besides the postcode, the address line and the town must be filled in.
        /// </summary>
        public bool IsMandatoryFields { get; }
    }
}
