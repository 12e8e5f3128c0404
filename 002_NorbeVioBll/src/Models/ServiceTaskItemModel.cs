/*
 * Wraps one recorded service task from equipment history for display and editing. The constructor
 * copies the task's fields. Id, TaskName, TaskListName and OrderId are get-only, so they stay as
 * loaded, while result, state, measurement, comment and discrepancy can change. StateText is
 * recomputed on every read from the current Result, State and DataType.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using System.Collections.Generic;
    using Dal.Enums;
    using Dal.Models;
    using Dal.XmlModels.EquipmentHistory;
    using Enums;
    using Resource.LocalizedStrings;

    public class ServiceTaskItemModel
    {
        public ServiceTaskItemModel(ServiceTasksDataHistoryModel.OrderTask entity)
        {
            Id = entity.ID_OrderTask;
            Position = entity.Position;
            TypeId = entity.FR_TaskType;
            TaskName = entity.TaskName;
            TaskListName = entity.ServiceFormName;
            State = entity.TaskStatus;
            Comment = entity.Comment;
            MeasuringValue = entity.MeasuringValue;
            Date = entity.TaskDate;
            OrderId = entity.FR_Ordre;
            DiscrepancyId = entity.FR_DiscrepancyType;
            Units = entity.MeasuringUnit;
            Result = entity.Result;
            // The numeric data type is cast to ChecklistItemType without checking that the value
            // is defined.
            DataType = (ChecklistItemType) entity.DataType;
        }

        public int TypeId { get; set; }

        public int Position { get; set; }
        
        public int Id { get; }
        
        public string TaskName { get; }
        
        public string Result { get; set; }

        public ChecklistItemType DataType { get; set; }

        public int State { get; set; }

        public double? MeasuringValue { get; set; }

        public string Comment { get; set; }

        public string TaskListName { get; }

        public int DiscrepancyId { get; set; }

        /// <summary>
        /// The constructor does not fill this list, so it is null until assigned.
        /// </summary>
        public List<PickerItemModel> DiscrepancyItems { get; set; }
        
        public string Units { get; set; }
        
        public bool FileChanged { get; set; }

        public string StateText => GetStateText();

        public DateTime? Date { get; set; }

        public int OrderId { get; }

        public string GetStateText()
        {
            // Works in two steps in CommonItemContentItemModel: UpdateStateFromServiceTask derives
            // a state from Result, State and DataType, then GetStateText turns that state into
            // text for the DataType. Nothing is cached.
            return CommonItemContentItemModel.GetStateText(CommonItemContentItemModel.UpdateStateFromServiceTask(Result, State, DataType), DataType);
        }
    }
}
