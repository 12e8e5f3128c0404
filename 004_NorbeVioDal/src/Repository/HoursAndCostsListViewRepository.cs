/*
 * Reads HoursAndCostsListView rows for one order. It also lists the distinct employees and salary
 * codes that appear on that order as Id and Name pairs for pickers.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class HoursAndCostsListViewRepository : BaseRepositoryAsync<VHoursAndCostsList>, IHoursAndCostsListViewRepository
    {
        /// <summary>
        /// Both queries alias their columns to Id and Name so that the rows map onto
        /// PickerItemInfo. The order id fills the single placeholder.
        /// </summary>
        private string _qGetEmployees = "select distinct IdAns as Id, Navn as Name from HoursAndCostsListView where (Ordrenummer = ?)";
        private string _qGetSalaryCodes = "select distinct IdLonn as Id, Beskrivelse as Name from HoursAndCostsListView where (Ordrenummer = ?)";

        public IEnumerable<VHoursAndCostsList> GetHoursAndCostsList(int orderId)
        {
            return Get(x => x.Ordrenummer == orderId);
        }
        public IEnumerable<PickerItemInfo> GetAssignedEmployees(int orderId)
        {
            return GetRows<PickerItemInfo>(_qGetEmployees, new object[] { orderId });
        }

        public IEnumerable<PickerItemInfo> GetAssignedSalaryCodes(int orderId)
        {
            return GetRows<PickerItemInfo>(_qGetSalaryCodes, new object[] { orderId });
        }
    }
}
