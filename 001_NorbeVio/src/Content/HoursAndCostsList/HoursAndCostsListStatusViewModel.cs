/*
 * Builds the status bar rows for the hours-and-costs list. Init asks the hours manager for today's
 * hours across all users, the order's hours filtered by salary code and employee, and the order's
 * distance. It then passes these values and the estimate to PopulateStatusItems, which can also be
 * called directly with precomputed values. The result is one or two paired items published through
 * StatusItems, whose setter goes through SetField.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.StatusBar;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using static Syncfusion.DataSource.Extensions.FunctionalExtensions;

namespace NorbeVio.Content.HoursAndCostsList
{
    public class HoursAndCostsListStatusViewModel : ViewModelBase
    {
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Stays null until Init or PopulateStatusItems has run.
        /// </summary>
        private ICollection<PairedStatusItems> _statusItems;

        public HoursAndCostsListStatusViewModel(IHoursAndCostsManager hoursAndCostsManager, ISettingsManager settingsManager)
        {
            _hoursAndCostsManager = hoursAndCostsManager;
            _settingsManager = settingsManager;
        }        
        
        public ICollection<PairedStatusItems> StatusItems 
        { 
            get { return _statusItems; }
            set { SetField(ref _statusItems, value); }
        }

        public void Init(int orderId, double estimatedHours, int salaryCodeId, int employeeId)
        {
            var usersTotalHours = _hoursAndCostsManager.GetAllUsersHoursToday();
            var hours = _hoursAndCostsManager.GetHoursForOrder(orderId, salaryCodeId, employeeId);
            var distance = _hoursAndCostsManager.GetDistanceForOrder(orderId, salaryCodeId);
            PopulateStatusItems(usersTotalHours, hours, estimatedHours, distance);
        }

        public void PopulateStatusItems(double allUsersHours, double hours, double estimatedHours, double orderDistance)
        {
            var statusItems = new List<PairedStatusItems>();
            // The first pair is always present: all users' hours on the left and the order's hours
            // on the right, each shown as time or quantity according to HoursMinutesInput.
            var firstPairedItem = new PairedStatusItems
            {
                Left = new StatustItem
                {
                    Description = SharedStrings.HoursAndCosts_UsersTotalHoursStatus,
                    Value = DateHelper.GetTimeStringOrQuantity(allUsersHours, _settingsManager.GetSettings().HoursMinutesInput),
                    HasValue = true
                },
                Right = new StatustItem
                {
                    Description = SharedStrings.HoursAndCosts_HoursStatus,
                    Value = DateHelper.GetTimeStringOrQuantity(hours, _settingsManager.GetSettings().HoursMinutesInput),
                    HasValue = true
                }
            };
            statusItems.Add(firstPairedItem);


            // These are exact comparisons with 0.0, so any nonzero value, negative included,
            // counts as present.
            var hasEstimatedHours = estimatedHours != 0.0;
            var hasOrderDistance = orderDistance != 0.0;

            var secondPairedItem = new PairedStatusItems();
            // There are four layouts. Distance plus estimate puts the estimate left and the
            // distance right. Distance only leaves the left side empty. Estimate only puts the
            // estimate on the right. With neither, the second pair is dropped below.
            if (hasOrderDistance)
            {
                // MileageUnit 0 selects the kilometres label and any other value selects miles.
                // The value is formatted with false, so a distance is never shown as a time.
                var isKilometers = _settingsManager.GetSettings().MileageUnit == 0;
                secondPairedItem.Right = new StatustItem
                {
                    Description = isKilometers
                        ? SharedStrings.HoursAndCosts_KilometersStatus
                        : SharedStrings.HoursAndCosts_MilesStatus,
                    Value = DateHelper.GetTimeStringOrQuantity(orderDistance, false),
                    HasValue = true
                };
                if (hasEstimatedHours)
                {
                    secondPairedItem.Left = new StatustItem
                    {
                        Description = SharedStrings.HoursAndCosts_EstimatedHoursStatus,
                        Value = DateHelper.GetTimeStringOrQuantity(estimatedHours, _settingsManager.GetSettings().HoursMinutesInput),
                        HasValue = true
                    };
                }
            }
            else
            {
                // This branch also runs when both values are zero, but the pair is then skipped by
                // the check below.
                secondPairedItem.Right = new StatustItem
                {
                    Description = SharedStrings.HoursAndCosts_EstimatedHoursStatus,
                    Value = DateHelper.GetTimeStringOrQuantity(estimatedHours, _settingsManager.GetSettings().HoursMinutesInput),
                    HasValue = true
                };
            }

            if (hasOrderDistance || hasEstimatedHours)
            {
                statusItems.Add(secondPairedItem);
            }

            // Assigning through the property replaces the whole previous set with a new observable
            // collection.
            StatusItems = statusItems.ToObservableCollection();            
        }
    }
}
