/*
 * Wraps a wholesaler project model for binding, keeping the model and copying its Id and a display
 * label built in the model constructor; both properties are set through the base class SetField.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;


namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderWholesalerProject : ViewModelBase
    {
        private string _DisplayName;
        public string DisplayName
        {
            get => _DisplayName;
            set => SetField(ref _DisplayName, value);
        }
        private int _Id;
        public int Id
        {
            get => _Id;
            set => SetField(ref _Id, value);
        }

        public WholesalerProjectModel Project { get; private set; }

        public PurchaseOrderWholesalerProject() : base()
        {
        }

        public PurchaseOrderWholesalerProject(WholesalerProjectModel project) : this()
        {
            Project = project;
            // With a null project, DisplayName stays null and Id stays 0.
            if (Project != null)
            {
                if (!string.IsNullOrEmpty(Project.WholesalerId))
                {
					// For example, WholesalerId "W1" and Name "Site" give "W1 - Site"; a null Name
					// here yields "W1 - ".
					DisplayName = $"{Project.WholesalerId} - {Project.Name}";
                }
                else
                {
                    // The ?? "" keeps DisplayName non-null when the project has neither a
                    // wholesaler id nor a name.
                    DisplayName = Project.Name ?? "";
                }
                Id = Project.Id;
            }
        }
    }
}
