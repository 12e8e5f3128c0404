using NorbeVio.Bll.Models;

namespace NorbeVio.Content.AddressLocation
{
    public class AddressLocationUserControlParams
    {
        public AddressLocationUserControlParams(AddressLocationModel model, bool isEnabled)
        {
            Model = model;
            IsEnabled = isEnabled;
        }

        /// <summary>
        /// Wraps an AddressModel in a new AddressLocationModel, so later edits to Model leave the
        /// source address untouched.
        /// </summary>
        public AddressLocationUserControlParams(AddressModel model, bool isEnabled)
        {
            Model = new AddressLocationModel(model);
            IsEnabled = isEnabled;
        }

        public AddressLocationModel Model { get; }
        public bool IsEnabled { get; }
    }
}
