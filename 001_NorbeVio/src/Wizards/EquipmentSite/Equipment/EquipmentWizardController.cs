/*
 * Saves a new equipment installation from the wizard context and shows its details, optionally
 * opening a historical order for it. Steps fill the shared WizardContext, and the controller
 * supplies a fixed two-step flow, opening each step with itself as navigation data. On save it
 * writes the picture file first, then the installation, so the installation can store the picture
 * path. It then saves the order, so the installation ID can go on it. Materials are added after
 * the order, once its ID exists. It ends by replacing the screen with the new installation's
 * details.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Navigation;
using NorbeVio.Wizards.EquipmentSite.Base;
using NorbeVio.Wizards.EquipmentSite.Equipment.Steps;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Wizards.EquipmentSite.Equipment
{
    /// <summary>
    /// WizardContext, InstallationManager and NavigationService come from the base controller; the
    /// managers injected here are used only while saving.
    /// </summary>
    public class EquipmentWizardController : AbstractEquipmentSiteController
    {
        private readonly ICategoryManager _categoryManager;
        private readonly IChecklistManager _checklistManager;
        private readonly IOrderManager _orderManager;
        private readonly IMaterialManager _materialManager;
        private readonly IFileManager _fileManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IParticipantsManager _participantsManager;

        public EquipmentWizardController(
            INavigationService navigationService, 
            IInstallationManager installationManager,
            ICategoryManager categoryManager,
            IChecklistManager checklistManager,
            IOrderManager orderManager,
            IMaterialManager materialManager,
            IFileManager fileManager,
            ISettingsManager settingsManager,
            IParticipantsManager participantsManager,
            ContentViewModel wizardOwner) :
                base(navigationService, installationManager, wizardOwner)
        {
            _categoryManager = categoryManager;
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _materialManager = materialManager;
            _fileManager = fileManager;
            _settingsManager = settingsManager;
            _participantsManager = participantsManager;
        }

        /// <summary>
        /// Runs once the wizard is completed and builds every record from
        /// WizardContext.InstallationModel as the steps left it.
        /// </summary>
        protected override async Task OnSave()
        {
            //---- create InstalationModel ----
            var installation = WizardContext.InstallationModel;
            // The type is set here rather than by a step, and the change state is stored as the
            // integer value of Changed.Added.
            installation.EquipmentType = InstallationType.Equipment;
            installation.Changed = (int)Changed.Added;
            installation.EquipmentTypeModel = WizardContext.InstallationModel.EquipmentTypeModel;

            if (WizardContext.InstallationModel.ParentInstallation != null)
            {
                installation.ParentInstallation = WizardContext.InstallationModel.ParentInstallation;
            }

            // A picture with a zero-length image is treated as absent, so no file is written and
            // PicturePath stays unset.
            if (WizardContext.Picture != null && WizardContext.Picture.Image.Length > 0)
            {
                var file = new File
                {
                    FilePath = CreatePictureFilePath(),
                    Size = WizardContext.Picture.Image.Length,
                    Content = WizardContext.Picture.Image,
                    LastWriteTimeDt = DateTime.Now
                };
                _fileManager.CreateFile(file);
                installation.PicturePath = file.FilePath;
            }

            // The returned ID links the order, materials and checklists to this installation, and
            // opens its details screen at the end.
            var installationID = InstallationManager.CreateInstallation(installation);

            //----- create Ordre ----
            if (WizardContext.CreatesInstallationOrder || InstallationManager.EquipmentTypeHasMaterial(installation.EquipmentTypeModel))
            {
                // Reached when the wizard asked for an order or the equipment type has material.
                // The start date keeps the current hour but drops minutes and seconds, so 14:37:52
                // becomes 14:00:00 on the same day.
                DateTime now = DateTime.Now;
                DateTime dateWithoutTime = now.Date.AddHours(now.Hour);
                // The category comes from settings; a value of zero or less falls back to the
                // category manager's default or first order category.
                int successfullyOrderCategoryHistoricalById = _settingsManager.GetSettings().OrderCategoryHistoricalIO;

                if (successfullyOrderCategoryHistoricalById <= 0)
                {
                    successfullyOrderCategoryHistoricalById = _categoryManager.GetDefaultOrFirstOrderCategoryId();
                }

                // If the fallback also gives zero or less, for example -1, the value becomes 0,
                // and the category lookup below is skipped.
                if (successfullyOrderCategoryHistoricalById <= 0)
                {
                    successfullyOrderCategoryHistoricalById = 0;
                }

                // Settings are read again for each field, and the customer must already be set on
                // the installation, since its name and ID are read without a null check.
                var order = new OrderModel
                {
                    Type = OrderType.HistoricalOrder,
                    PriorityCategoryId = _categoryManager.GetDefaultPriorityCategoryId(),
                    State = OrderStatus.AssignedByOther,
                    Elementer = _settingsManager.GetSettings().ElementerVanlig,
                    IsActive = true,
                    EmployeeId = _settingsManager.GetSettings().IdAns,
                    Lest = OrderLest.Ulest,
                    StartDate = dateWithoutTime,
                    FinishDate = DateHelper.GetInitialOrderFinishDate(),
                    CustomerName = installation.Customer.CustomerName,
                    CustomerId = installation.Customer.Id,
                    BusinessCustomer = true,
                    DepartmentId = _settingsManager.GetSettings().FR_Avdeling,
                    IsMainParticipant = true,
                    ShowInCalendar = false,
                    OrderCategory = successfullyOrderCategoryHistoricalById,
                    InstallationID = installationID,
                    OrderDate = DateTime.Now
                };
                
                // The current machine's participant is set as main participant, matching
                // IsMainParticipant above.
                order.MainParticipant = _participantsManager.GetCurrentMachineParticipant();

                // Grouping flags, standard groupings and fixed values are copied from the chosen
                // category, so the order follows that category's grouping rules.
                if (order.OrderCategory != 0)
                {
                    CategoryModel category = _categoryManager.GetCategory(order.OrderCategory);
                    order.Grouping1Enabled = category.Grouping1;
                    order.Grouping2Enabled = category.Grouping2;
                    order.Grouping3Enabled = category.Grouping3;
                    order.GroupingRequired = category.GroupingRequired;
                    order.StandardGrouping1 = category.StandardGrouping1;
                    order.StandardGrouping2 = category.StandardGrouping2;
                    order.StandardGrouping3 = category.StandardGrouping3;
                    order.FixedGrouping1Values = category.ValuesGrouping1;
                    order.FixedGrouping2Values = category.ValuesGrouping2;
                    order.FixedGrouping3Values = category.ValuesGrouping3;
                }

                // When a parent site exists, its address is copied into both the work-location
                // fields and the plain address fields. Without one, both sets stay unset.
                var parentInstallation = InstallationManager.GetParentSite(installation);
                if (parentInstallation != null)
                {
                    order.AddressName = parentInstallation.AddressName;
                    order.WorkLocationAddress = parentInstallation.Address1;
                    order.WorkLocationAddress2 = parentInstallation.Address2;
                    order.WorkLocationAddress3 = parentInstallation.Address3;
                    order.WorkLocationAddress4 = parentInstallation.Address4;
                    order.Address = parentInstallation.Address1;
                    order.Address2 = parentInstallation.Address2;
                    order.Address3 = parentInstallation.Address3;
                    order.Address4 = parentInstallation.Address4;

                    order.WorkLocationStreet = parentInstallation.StreetNumber;
                    order.Street = parentInstallation.StreetNumber;
                    order.PostalCode = parentInstallation.PostalNumber;
                    order.WorkLocationPostalCode = parentInstallation.PostalNumber;
                    order.Town = parentInstallation.PostalPlace;
                    order.WorkLocationTown = parentInstallation.PostalPlace;
                    order.Latitude = parentInstallation.Latitude;
                    order.WorkLocationLatitude = parentInstallation.Latitude;
                    order.Longitude = parentInstallation.Longitude;
                    order.WorkLocationLongitude = parentInstallation.Longitude;
                    order.Country = parentInstallation.Country;
                    order.WorkLocationCountry = parentInstallation.Country;
                }

                // Materials for the equipment type are added only after the order exists, because
                // they need its ID.
                var orderID = _orderManager.SaveOrderModel(order);
                _materialManager.AddMaterialByEquipmentType(installation.EquipmentTypeModel, orderID, installationID);
                // Operational installations get their order marked finished at once. Operative
                // ones that have a category get checklists for this one installation instead. Any
                // other status gets neither.
                if (installation.Status == InstallationStatus.Operational)
                {
                    _orderManager.MarkOrderAsFinished(orderID);
                } else if (installation.Status == InstallationStatus.Operative && installation.Category != null)
                {
                    _checklistManager.AddChecklistsToOrder(order, new List<int>()
                    {
                        installationID
                    }, !string.IsNullOrEmpty(order.OrderNumber));
                }
            }

            // Navigation is in place and passes the first entry of the step history, or null if
            // there is none or it is not a ContentViewModel. The true flag goes with the new
            // installation ID.
            await NavigationService.NavigateInPlaceAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
                new InstallationDetailsViewModel.NavigationData(installationID, true),
                GetWizardStepHistory().FirstOrDefault() as ContentViewModel);
        }

        /// <summary>
        /// Always the same two steps in this order: the add step, then the general step.
        /// </summary>
        protected override void OnUpdateCurrentFlow()
        {
            CurrentFlow = new ObservableCollection<Type>
            {
                typeof(EquipmentWizardAddStepViewModel),
                typeof(EquipmentWizardGeneralStepViewModel)
            };
        }

        /// <summary>
        /// Step types other than the two in the flow are ignored without navigating.
        /// </summary>
        protected override async Task OnNavigateToStep(Type stepType)
        {
            if (stepType == typeof(EquipmentWizardAddStepViewModel))
            {
                await NavigationService.NavigateToAsync<EquipmentWizardAddStepViewModel, EquipmentWizardController>(this);
            }
            else if (stepType == typeof(EquipmentWizardGeneralStepViewModel))
            {
                await NavigationService.NavigateToAsync<EquipmentWizardGeneralStepViewModel, EquipmentWizardController>(this);
            }
        }
    }
}
