/*
 * Resolves the user-facing labels for groupings, person in charge, department and second customer.
 * Each label comes from the single terminology record the repository returns first, with built-in
 * localized strings as fallbacks. The grouping labels also let a value from the order override the
 * terminology. The repository is queried again on every call, so a changed terminology row applies
 * to the next call.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Extensions;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System;

namespace NorbeVio.Bll.Managers
{
    public class TerminologyManager : ITerminologyManager
    {
        private ITerminologyRepository _terminologyRepository;

        public TerminologyManager(ITerminologyRepository termonologyRepository)
        {
            _terminologyRepository = termonologyRepository;
        }

        /// <summary>
        /// Returns a new, empty Terminologi when the repository has no row, so callers can read its
        /// properties without a null check.
        /// </summary>
        public Terminologi GetTerminology()
        {
            Terminologi terminology = _terminologyRepository.FirstOrDefault(null);
            if (terminology == null)
            {
                return new Terminologi();
            }
            return terminology;
        }

        public string GetGroupingsHeader(string preferableHeader)
        {
            return GetGroupingsLabel(preferableHeader, (terminology) => terminology.KBHeading, SharedStrings.Groupings_Groupings);
        }

        public string GetGroupings1Label(string groupingsLabel1FromOrder = null)
        {
            return GetGroupingsLabel(groupingsLabel1FromOrder, (terminology) => terminology.KB1, SharedStrings.Groupings_Grouping1);
        }

        public string GetGroupings2Label(string groupingsLabel2FromOrder = null)
        {
            return GetGroupingsLabel(groupingsLabel2FromOrder, (terminology) => terminology.KB2, SharedStrings.Groupings_Grouping2);
        }

        public string GetGroupings3Label(string groupingsLabel3FromOrder = null)
        {
            return GetGroupingsLabel(groupingsLabel3FromOrder, (terminology) => terminology.KB3, SharedStrings.Groupings_Grouping3);
        }

        /// <summary>
        /// This chain depends on GetTerminology never returning null; an empty Terminologi simply
        /// yields an empty Saksbehandler.
        /// </summary>
        public string GetOfficialInChargeLabel()
        {
            return GetTerminology().Saksbehandler.CoalesceEmpty(SharedStrings.OrderGeneral_PersonInCharge);
        }

        public string GetDepartmentLabel()
        {
            return GetTerminology().Avdeling.CoalesceEmpty(SharedStrings.PurchaseOrder_Department);
        }

        public string GetCustomer2Label()
        {
            return GetTerminology().Customer2.CoalesceEmpty(SharedStrings.Customer2);
        }

        /// <summary>
        /// The order of precedence is: the label from the order, then the terminology label, then
        /// the localized default. A null or empty string counts as missing at each step. For
        /// example, an order label of "" with KB1 set to "Area" gives "Area", and if both are empty
        /// the result is Groupings_Grouping1. The repository is read even when the order label
        /// wins.
        /// </summary>
        private string GetGroupingsLabel(string labelFromOrder, Func<Terminologi, string> labelFromTerminologyFunc, string defaultLabel)
        {
            Terminologi terminology = _terminologyRepository.FirstOrDefault(null);
            // The selector only runs when a terminology row exists, so a missing row falls through
            // to the default.
            string labelFromTerminology = terminology != null ? labelFromTerminologyFunc.Invoke(terminology) : null;
            if (!string.IsNullOrEmpty(labelFromOrder))
            {
                return labelFromOrder;
            }
            if (!string.IsNullOrEmpty(labelFromTerminology))
            {
                return labelFromTerminology;
            }
            return defaultLabel;
        }
    }
}
