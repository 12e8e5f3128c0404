/*
 * Defers creation of the real ITerminologyManager through the ContainerObjectWrapper base. Every
 * method forwards its argument, if any, to the instance in _lazy and returns that instance's
 * result unchanged.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Bll.Managers
{
    public class TerminologyManagerWrapper : ContainerObjectWrapper<ITerminologyManager>, ITerminologyManager
    {

        public TerminologyManagerWrapper(Func<ITerminologyManager> factory) : base(factory)
        {
        }

        public Terminologi GetTerminology()
        {
            return _lazy.Value.GetTerminology();
        }

        public string GetGroupingsHeader(string preferableHeader)
        {
            return _lazy.Value.GetGroupingsHeader(preferableHeader);
        }

        /// <summary>
        /// Optional-parameter defaults are bound at the call site from the static type used.
        /// Callers typed as this class get null here, while callers typed as the interface get the
        /// interface's default.
        /// </summary>
        public string GetGroupings1Label(string groupings1FromOrder = null)
        {
            return _lazy.Value.GetGroupings1Label(groupings1FromOrder);
        }

        public string GetGroupings2Label(string groupings1FromOrder = null)
        {
            // The parameter is named groupings1FromOrder but is passed by position, so it reaches
            // GetGroupings2Label as the grouping-2 order label.
            return _lazy.Value.GetGroupings2Label(groupings1FromOrder);
        }

        public string GetGroupings3Label(string groupings1FromOrder = null)
        {
            // Likewise passed by position as the grouping-3 order label, despite the name.
            return _lazy.Value.GetGroupings3Label(groupings1FromOrder);
        }

        public string GetOfficialInChargeLabel()
        {
            return _lazy.Value.GetOfficialInChargeLabel();
        }

        public string GetDepartmentLabel()
        {
            return _lazy.Value.GetDepartmentLabel();
        }

        public string GetCustomer2Label()
        {
            return _lazy.Value.GetCustomer2Label();
        }
    }
}
