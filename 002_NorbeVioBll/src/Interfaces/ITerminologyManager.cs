/*
 * Reads the Terminologi entity and resolves display labels for groupings, the official in charge,
 * the department and Customer2.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
	public interface ITerminologyManager
	{
        Terminologi GetTerminology();
        string GetGroupingsHeader(string preferableHeader);
        string GetGroupings1Label(string groupings1FromOrder = null);
        /// <summary>
        /// Each groupings label accepts an optional value from the order, which defaults to null.
        /// </summary>
        string GetGroupings2Label(string groupings1FromOrder = null);
        string GetGroupings3Label(string groupings1FromOrder = null);
        string GetOfficialInChargeLabel();

        string GetDepartmentLabel();
        string GetCustomer2Label();
	}
}
