/*
 * Reads and writes the service-task checklist for one order and installation.
 * GetServiceTaskItemsForCommonScreen loads the task-list rows, sorts them and links each subitem
 * row to the nearest non-subitem row before it. It returns them as items of one
 * CommonItemContentModel. SaveCommonItemValue writes one edited item back, then hands the same
 * private save routine to CommonItemContentItemModel so that dependent subitems and items are
 * saved too. Each save updates the service-task row, creates, overwrites or removes its picture
 * file as needed, and marks the owning order as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    public class ServiceTasksManager : IServiceTasksManager
    {
        private readonly IOrderServiceTaskListRepository _orderServiceTaskListRepository;
        private readonly ICategoryRepository _categoryRepository;
        private readonly IServiceTaskRepository _serviceTaskRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IFileRepository _fileRepository;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// The {0} placeholder is filled with the item's Id, so Id 42 gives a path ending in
        /// ServiceTaskPictures\OT42.jpg.
        /// </summary>
        private readonly string _pictureFilepathTemplate = "\\Program Files\\velreTia\\Handyman\\Documents\\ServiceTaskPictures\\OT{0}.jpg";

        public ServiceTasksManager(
            IOrderServiceTaskListRepository orderServiceTaskListRepository,
            ICategoryRepository categoryRepository,
            IServiceTaskRepository serviceTaskRepository,
            IOrderRepository orderRepository,
            IFileRepository fileRepository,
            ISettingsManager settingsManager)
        {
            _orderServiceTaskListRepository = orderServiceTaskListRepository;
            _categoryRepository = categoryRepository;
            _serviceTaskRepository = serviceTaskRepository;
            _orderRepository = orderRepository;
            _fileRepository = fileRepository;
            _settingsManager = settingsManager;
        }

        public void SaveCommonItemValue(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel model)
        {
            // 1. Update database
            SaveCommonItemValueInternal(model);
            // The edited item is saved before its dependents. Both helpers receive
            // SaveCommonItemValueInternal as a callback, so every dependent item they update is
            // persisted the same way as the edited one.
            CommonItemContentItemModel.UpdateDependentSubitems(allItems, model, SaveCommonItemValueInternal);
            CommonItemContentItemModel.UpdateDependentItems(allItems, model, SaveCommonItemValueInternal);

            // 2. Update UI
            model.ReloadDescription();
        }

        /// <summary>
        /// Requires a service-task row whose ID_OrderTask equals model.Id. The picture file is then
        /// matched by that row's PictureFile path.
        /// </summary>
        private void SaveCommonItemValueInternal(CommonItemContentItemModel model)
        {
            var serviceTask = _serviceTaskRepository.FirstOrDefault(task => task.ID_OrderTask == model.Id);
            var serviceTaskFile = _fileRepository.FirstOrDefault(f => f.FilePath == serviceTask.PictureFile);
            // The file is only touched when the picture is flagged as changed. With a picture and
            // no file, a file is created at the templated path and linked to the task. With a
            // picture and an existing file, that file is overwritten in place and keeps its path.
            // Without a picture, any existing file is removed and PictureFile is cleared.
            if (model.ServiceTaskPictureChanged)
            {
                if (model.ServiceTaskHasPicture)
                {
                    if (serviceTaskFile is null)
                    {
                        model.ServiceTaskPicturePath = string.Format(_pictureFilepathTemplate, model.Id);
                        serviceTaskFile = new File
                        {
                            Content = model.ServiceTaskPicture,
                            FilePath = model.ServiceTaskPicturePath,
                            Size = model.ServiceTaskPicture.Length,
                            LastWriteTimeDt = DateTime.Now
                        };
                        serviceTask.PictureFile = model.ServiceTaskPicturePath;
                        _fileRepository.Create(serviceTaskFile);
                    }
                    else
                    {
                        serviceTaskFile.Content = model.ServiceTaskPicture;
                        serviceTaskFile.Size = model.ServiceTaskPicture.Length;
                        serviceTaskFile.LastWriteTimeDt = DateTime.Now;
                        _fileRepository.Update(serviceTaskFile);
                    }
                }
                else
                {
                    if (serviceTaskFile != null)
                    {
                        _fileRepository.Remove(serviceTaskFile);
                    }

                    serviceTask.PictureFile = string.Empty;
                }
            }

            // The order id is read from the row so that MarkOrderAsChanged at the end flags the
            // order that owns this task.
            var orderId = serviceTask.FrOrdre;

            // For radio-button types a state of "0" becomes an empty string. It is written back to
            // model.State as well, so the caller's model matches what is stored in Result.
            if (model.State.Equals("0") && CommonItemContentItemModel.IsRadiobuttonType(model.Type))
            {
                model.State = "";
            }

            serviceTask.Result = model.State;
            if (model.Type == ChecklistItemType.NumericSingleValue
                || model.Type == ChecklistItemType.CheckboxFromTo
                || model.Type == ChecklistItemType.DropdownFromTo)
            {
                // TryParse leaves numState at 0 when State is not an integer. For example, "7"
                // stores 7, and "" or "abc" stores 0.
                int.TryParse(model.State, out var numState);
                serviceTask.Taskstatus = numState;
            }

            serviceTask.Comment = model.AdditionalInfo;
            serviceTask.FR_DiscrepancyType = model.ServiceTaskDiscrepancyId;
            // A missing measuring value is stored as the type's default rather than left unset.
            serviceTask.MeasuringValue = model.MeasuringValue.GetValueOrDefault();
            serviceTask.ModifiedDate = DateTime.Now;
            // ModifiedDate and RecordChanged are set on every save, whether or not any field
            // actually differs.
            serviceTask.RecordChanged = 1;

            _serviceTaskRepository.Update(serviceTask);

            // This runs once per saved item, so saving an item with dependents marks the same
            // order as changed several times.
            _orderRepository.MarkOrderAsChanged(orderId);
        }
        
        // Uses available local data to fill in the data model
        public CommonItemContentModel GetServiceTaskItemsForCommonScreen(int orderId, int installationId)
        {
            var result = new CommonItemContentModel();

            // The picker list holds the discrepancy categories for the FR_Avdeling value from the
            // settings. An extra entry with id 0 and the localized "None" text is placed first.
            int machineOwnerId = _settingsManager.GetSettings().FR_Avdeling;
            var allServiceKinds = _categoryRepository.GetCategoryDiscrepancies(machineOwnerId)
                .Select(kategori => new PickerItemModel(kategori.ID_Kategori, kategori.Navn)).ToList();
            allServiceKinds.Insert(0, new PickerItemModel(0L, SharedStrings.General_None));

            var items = _orderServiceTaskListRepository.Get(list =>
                    list.FR_Ordre == orderId &&
                    list.FR_Installation == installationId);

            result.Items = new List<CommonItemContentItemModel>();
            CommonItemContentItemModel parentTaskModel = null;

            // Rows are materialised first and then sorted in memory. Rows with a positive
            // TaskListPosition come first in ascending order; zero or negative positions are
            // mapped to int.MaxValue and so go last. For example, positions 2, 0, 1 end up ordered
            // 1, 2, 0. Ties are broken by lower-cased TaskListName and then by Position.
            var temp = items.ToList()
                .OrderBy(item => item.TaskListPosition > 0 ? item.TaskListPosition : int.MaxValue)
                .ThenBy(item => item.TaskListName.ToLower())
                .ThenBy(item => item.Position)
                .ToList();

            foreach (var item in temp)
            {
                var model = new CommonItemContentItemModel(item, allServiceKinds)
                {
                    ChecklistModel = result
                };

                // Each subitem takes the most recent non-subitem row as its parent, so this relies
                // on the sort placing subitems after their parent. A subitem that comes before any
                // parent gets a null Parent.
                if (item.Subitem == false)
                {
                    parentTaskModel = model;
                }
                else
                {
                    model.Parent = parentTaskModel;
                }

                result.Items.Add(model);
            }

            result.EquipmentId = installationId;

            return result;
        }
    }
}
