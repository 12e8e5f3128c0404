/*
 * Answers questions about the set of salary codes and builds filtered lists of them for orders and
 * employees. One pass over all salary code views yields a metadata object that holds the full list
 * plus summary flags. That object is cached, tied to the change state of two tables, and it backs
 * the yes/no queries and the id lookups. The list methods start from the full set and narrow it in
 * a fixed chain: the order category's allowed list, the filter type, category visibility, the
 * continuous-timer setting and each selected employee. Most steps are lazy LINQ filters, run only
 * when the result is turned into a list.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

using NorbeVio.Core.Helpers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class SalaryCodeManager : ISalaryCodeManager
    {
        /// <summary>
        /// Static, so every instance of the manager reads and writes the same cache entries.
        /// </summary>
        private static ICache _cache = new ConcurrentMemoryCache();

        /// <summary>
        /// Its state is passed with every cache read and write in this class, tying each cached
        /// entry to the state of these two tables.
        /// </summary>
        private static MultipleTableChangeCollector _tableChangeCollector = new MultipleTableChangeCollector(new List<string> { "LonnsArt", "Kategori" });

        private readonly ICategoryRepository _categoryRepo;

        private readonly IAnsatteViewRepository _ansatteViewRepo;

        private readonly ISalaryCodeViewRepository _salaryCodeViewRepository;

        private readonly IOrderRepository _orderRepository;

        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Holds the full code list and the flags derived from it in one cache entry, so the list
        /// and the flags always come from the same load.
        /// </summary>
        class SalaryCodesMetadata
		{
            public List<VSalaryCodeView> SalaryCodes { get; set; }

            // At least one salary code has the travel timer allowed
            public bool SalaryCodeExistsWithTravelTimerAllowed { get; set; } = false;

            // At least one salary code has the work timer allowed
            public bool SalaryCodeExistsWithWorkTimerAllowed { get; set; } = false;

            // At least one salary code has the break timer allowed
            public bool SalaryCodeExistsWithBreakTimerAllowed { get; set; } = false;

            // At least one salary code has mileage allowed
            public bool SalaryCodeExistsWithOdometerAllowed { get; set; } = false;
            
            // At least one salary code is used with the travel log
            public bool SalaryCodeExistsWithTravelLog { get; set; } = false;

            // Check if every salary code allows at most one timer
            public bool AllSalaryCodesHaveOnlyOneTimerAllowed { get; set; }

            // Checks if there is at least one salary code that enables others by default
            public bool IsIncludeOthersAtLeastOnce { get; set; } = false;

            // Checks if there is at least one salary code that enables self by default
            public bool IsIncludeSelfAtLeastOnce { get; set; } = false;
        }

        /// <summary>
        /// Returns the cached metadata when the cache yields it for the current table state;
        /// otherwise it reloads every code, recomputes all flags and stores the result.
        /// </summary>
        private SalaryCodesMetadata GetSalaryCodesMetadata()
        {
			SalaryCodesMetadata data = _cache.GetObject<SalaryCodesMetadata>(nameof(SalaryCodesMetadata), _tableChangeCollector.GetState());
			if (data == null)
			{
            	data = new SalaryCodesMetadata();

	            // Load data
	            var salaryCodes = _salaryCodeViewRepository.Get().ToList();
                data.SalaryCodes = salaryCodes;
                // Starts true so that an empty code list counts as satisfying the rule. It turns
                // false as soon as any code allows two or more timers.
                data.AllSalaryCodesHaveOnlyOneTimerAllowed = true;

                // Calculate information from all salary cades
		        foreach (var sc in salaryCodes)
		        {
		        	// Counts only the travel, work and break timers for this code; mileage is not
		        	// a timer here. For example, a code with travel and work timers allowed
		        	// reaches 2, which clears the flag below.
		        	int numOfTimersConfigured = 0;
		        	if (sc.TravelTimerAllowed)
		        	{
	                	data.SalaryCodeExistsWithTravelTimerAllowed = true;
		        		++numOfTimersConfigured;
		        	}

		            if (sc.WorkTimerAllowed)
		            {
	                	data.SalaryCodeExistsWithWorkTimerAllowed = true;
		        		++numOfTimersConfigured;
		            }

		            if (sc.BreakTimerAllowed)
		            {
	                	data.SalaryCodeExistsWithBreakTimerAllowed = true;
		        		++numOfTimersConfigured;
		            }

		            if (sc.MileageAllowed)
		            {
	                	data.SalaryCodeExistsWithOdometerAllowed = true;
		            }

		            // A value of 1 in this column is what marks a code as used with the travel
		            // log, and the travel-log filter types test the same value.
		            if (sc.ABAX == 1)
		            {
	                	data.SalaryCodeExistsWithTravelLog = true;
		            }

		            if (sc.OtherUserLicense)
		            {
	                	data.IsIncludeOthersAtLeastOnce = true;
		            }

		            if (sc.MachineOwner)
		            {
	                	data.IsIncludeSelfAtLeastOnce = true;
		            }

		            if (numOfTimersConfigured > 1)
		            {
	                	data.AllSalaryCodesHaveOnlyOneTimerAllowed = false;
		            }
		        }

		        // The table state is read again at store time, and the entry is kept as a strong
		        // reference, tied to that state.
		        _cache.SetObjectAsStrongReference(nameof(SalaryCodesMetadata), data, _tableChangeCollector.GetState());
			}
            return data;
        }

		public SalaryCodeManager(ICategoryRepository categoryRepo, IAnsatteViewRepository ansatteViewRepo, ISalaryCodeViewRepository salaryCodeViewRepository, IOrderRepository orderRepository, ISettingsManager settingsManager)
        {
            _categoryRepo = categoryRepo;
            _ansatteViewRepo = ansatteViewRepo;
            _settingsManager = settingsManager;
            _salaryCodeViewRepository = salaryCodeViewRepository;
            _orderRepository = orderRepository;
        }

        #region Metadata about salary codes

        public bool SalaryCodeExistsWithTravelTimerAllowed()
        {
            return GetSalaryCodesMetadata().SalaryCodeExistsWithTravelTimerAllowed;
        }

        public bool SalaryCodeExistsWithWorkTimerAllowed()
        {
            return GetSalaryCodesMetadata().SalaryCodeExistsWithWorkTimerAllowed;
        }

        public bool SalaryCodeExistsWithBreakTimerAllowed()
        {
            return GetSalaryCodesMetadata().SalaryCodeExistsWithBreakTimerAllowed;
        }

        public bool SalaryCodeExistsWithOdometerAllowed()
        {
            return GetSalaryCodesMetadata().SalaryCodeExistsWithOdometerAllowed;
        }

        public bool SalaryCodeExistsWithTravelLog()
        {
            return GetSalaryCodesMetadata().SalaryCodeExistsWithTravelLog;
        }

        public bool AllSalaryCodesHaveOnlyOneTimerAllowed()
        {
            return GetSalaryCodesMetadata().AllSalaryCodesHaveOnlyOneTimerAllowed;
        }
        
        /// <summary>
        /// Caches only the most recent single lookup under one fixed key. A call with a different
        /// id misses and overwrites that entry, so alternating ids 5 and 7 rebuild it on every
        /// call. An id not found stores null, which also misses on the next call.
        /// </summary>
        public SalaryCode GetSalaryCodeById(int id)
        {
			var data = _cache.GetObject<SalaryCode>(nameof(GetSalaryCodeById), _tableChangeCollector.GetState());
			// The id check is needed because the key does not include the id; without it, a lookup
			// for one id would return the code cached for another.
			if (data == null || data.Id != id)
			{
            	var sc = GetSalaryCodesMetadata().SalaryCodes.FirstOrDefault(x => x.IdLonn == id);
            	data = sc == null ? null : new SalaryCode(sc);
	        	_cache.SetObjectAsStrongReference(nameof(GetSalaryCodeById), data, _tableChangeCollector.GetState());
            }
        	return data;
        }

        /// <summary>
        /// Matches the back-system id case-insensitively. If several codes match, the first in list
        /// order wins. Returns 0 when none matches.
        /// </summary>
        public int GetSalaryCodeIdByIdBaksystem(string idBaksystem)
        {
            var sc = GetSalaryCodesMetadata().SalaryCodes
                    .FirstOrDefault(x => String.Equals(x.IdBaksystem, idBaksystem, StringComparison.OrdinalIgnoreCase));
            return sc?.IdLonn ?? 0;
        }

        public bool IsIncludeOthersAtLeastOnce()
        {
            return GetSalaryCodesMetadata().IsIncludeOthersAtLeastOnce;
        }

        public bool IsIncludeSelfAtLeastOnce()
        {
            return GetSalaryCodesMetadata().IsIncludeSelfAtLeastOnce;
        }

        #endregion

        /// <summary>
        /// Reads the code view straight from the repository rather than the cached list. With no
        /// order, the category is -1 and both category steps are skipped. The result lists every
        /// code that survives the order-level filters. For each selected employee, it also gives
        /// the subset that employee may use.
        /// </summary>
        public OrderEmployeesSalaryCodes GetOrderEmployeesSalaryCodes(int orderId, SalaryCodeFilteringType filteringType, List<int> selectedEmployees, int machineOwnerId)
        {
            IEnumerable<VSalaryCodeView> salaryCodes = _salaryCodeViewRepository.Get().ToList();
            var order = _orderRepository.GetOrder(orderId);
            var orderCategory = order == null ? -1 : order.Kategori;
            Kategori orderKategori = order == null
                ? null
                : _categoryRepo.Get(c => c.ID_Kategori == order.OrdreKategori).FirstOrDefault();
            if (orderKategori != null)
            {
                // Only entries flagged as available for registration restrict the list. If the
                // category has none, all codes stay.
                var limitedSalaryCodes = StdLonnsArtParse(orderKategori.StdLonnsArt)
                    .Where(sc => sc.AvailableForRegistration)
                    .ToList();
                if (limitedSalaryCodes.Any())
                    salaryCodes = salaryCodes.Where(c => limitedSalaryCodes.Any(x => x.Id == c.IdLonn));
            }
            salaryCodes = FilteringByType(salaryCodes, filteringType);
            if (orderCategory >= 0)
            {
                salaryCodes = ValidateForOrderCategory(salaryCodes, orderCategory);
            }

            // Applies only when continuous timers are in use and the employee id from settings is
            // among the selected ones, and never for the three timer filter types. It keeps codes
            // whose unit is nonzero or whose hours type is one of the four listed kinds.
            if (_settingsManager.GetSettings().TmsAndContinuousTimersInUse && selectedEmployees.Contains(_settingsManager.GetSettings().IdAns)
                    && filteringType != SalaryCodeFilteringType.TravelTimer
                    && filteringType != SalaryCodeFilteringType.WorkTimer
                    && filteringType != SalaryCodeFilteringType.BreakTimer)
            {
                salaryCodes = salaryCodes.Where(x => x.Enhet != 0 || (x.HoursType == (int)LonnsArtHoursType.HoursSpot || x.HoursType == (int)LonnsArtHoursType.HoursBreakDuty || x.HoursType == (int)LonnsArtHoursType.HoursCompDay || x.HoursType == (int)LonnsArtHoursType.HoursHourWallet));
            }

            var employeeCodeMatrix = new Dictionary<int, List<SalaryCode>>();
            // Materialised once, so the lazy chain above runs a single time instead of once per
            // employee.
            var resultSalaryCodes = salaryCodes.ToList();
            var allOrderSalaryCodes = resultSalaryCodes.Select(x => new SalaryCode(x)).ToList();
            foreach (var employeeId in selectedEmployees)
            {
                var employeeSalaryCodes = FilteredSalaryCodeForEmployee(resultSalaryCodes, employeeId, machineOwnerId).ToList();
                // The matrix reuses the SalaryCode objects from the full list rather than creating
                // copies. A duplicate employee id in the input makes Dictionary.Add throw.
                employeeCodeMatrix.Add(employeeId, allOrderSalaryCodes.Where(x => employeeSalaryCodes.Any(i => x.Id == i.IdLonn)).ToList());
            }

            return new OrderEmployeesSalaryCodes
            {
                AllOrderSalaryCodes = allOrderSalaryCodes,
                EmployeeSalaryCodeMatrix = employeeCodeMatrix
            };
        }

        /// <summary>
        /// Starts from a copy of the cached list. Applying the employee filter once per employee
        /// intersects the results, so a code survives only if every selected employee may use it.
        /// An empty employee list applies no employee filter.
        /// </summary>
        public IEnumerable<SalaryCode> GetSalaryCodes(Ordre order, SalaryCodeFilteringType filteringType, List<int> selectedEmployees, int alwaysDisplayedSalaryCodeId, int machineOwnerId)
        {
            IEnumerable<VSalaryCodeView> salaryCodes = GetSalaryCodesMetadata().SalaryCodes.ToList();
            // Looked up before any filtering, so the code can be restored after the filters have
            // run.
            var alwaysDisplayedSalaryCode = salaryCodes
                .FirstOrDefault(x => x.IdLonn == alwaysDisplayedSalaryCodeId);
            var orderKategori = order == null
                ? null
                : _categoryRepo.Get(c => c.ID_Kategori == order.OrdreKategori).FirstOrDefault();
            if (orderKategori != null)
            {
                var limitedSalaryCodes = StdLonnsArtParse(orderKategori.StdLonnsArt)
                    .Where(sc => sc.AvailableForRegistration)
                    .ToList();
                if (limitedSalaryCodes.Any())
                    salaryCodes = salaryCodes.Where(c => limitedSalaryCodes.Any(x => x.Id == c.IdLonn));
            }

            salaryCodes = FilteringByType(salaryCodes, filteringType);

            // Each call queries the employee repository at once, while the returned filter stays
            // lazy until the list is built.
            foreach (var employeeId in selectedEmployees)
            {
                salaryCodes = FilteredSalaryCodeForEmployee(salaryCodes, employeeId, machineOwnerId);
            }

            var orderCategory = order == null ? -1 : order.Kategori;
            if (orderCategory >= 0)
            {
                salaryCodes = ValidateForOrderCategory(salaryCodes, orderCategory);
            }

            if (_settingsManager.GetSettings().TmsAndContinuousTimersInUse
                    && selectedEmployees.Contains(_settingsManager.GetSettings().IdAns)
                    && filteringType != SalaryCodeFilteringType.TravelTimer
                    && filteringType != SalaryCodeFilteringType.WorkTimer
                    && filteringType != SalaryCodeFilteringType.BreakTimer)
            {
                salaryCodes = salaryCodes.Where(x => x.Enhet != 0 || (x.HoursType == (int)LonnsArtHoursType.HoursSpot
                    || x.HoursType == (int)LonnsArtHoursType.HoursBreakDuty
                    || x.HoursType == (int)LonnsArtHoursType.HoursCompDay
                    || x.HoursType == (int)LonnsArtHoursType.HoursHourWallet));
            }

            var resultSalaryCodes = salaryCodes.ToList();
            // The always-displayed code is looked up before any filtering and added back at the
            // end, so it appears even when the filters above dropped it. This only happens when
            // its id is above 0, it exists and it is not already in the list.
            if (alwaysDisplayedSalaryCodeId > 0 && alwaysDisplayedSalaryCode != null && resultSalaryCodes.All(x => x.IdLonn != alwaysDisplayedSalaryCodeId))
                resultSalaryCodes.Add(alwaysDisplayedSalaryCode);

            // The projection is lazy, so every enumeration of the returned sequence creates new
            // SalaryCode objects.
            return resultSalaryCodes
                .Select(x => new SalaryCode(x));
        }

        /// <summary>
        /// Starts only from codes with unit 0 and one of the two sick-absence hours types. It then
        /// applies the category limits and visibility, and then the single employee's filter, with
        /// no filter-type step.
        /// </summary>
        public List<SalaryCode> GetAbsenceCostElements(int orderId, int employeeId, int machineOwnerId)
        {
            IEnumerable<VSalaryCodeView> salaryCodes = _salaryCodeViewRepository.Get(lonnsArt =>
                lonnsArt.Enhet == 0 &&
                (lonnsArt.HoursType == (int)LonnsArtHoursType.HoursSickAbsent ||
                 lonnsArt.HoursType == (int)LonnsArtHoursType.HoursSickAbsentProcedure));
            var order = _orderRepository.GetOrder(orderId);
            var orderCategory = order == null ? -1 : order.Kategori;
            Kategori orderKategori = order == null 
                ? null 
                : _categoryRepo.Get(c => c.ID_Kategori == order.OrdreKategori).FirstOrDefault();
            if (orderKategori != null)
            {
                var limitedSalaryCodes = StdLonnsArtParse(orderKategori.StdLonnsArt)
                    .Where(sc => sc.AvailableForRegistration)
                    .ToList();
                if (limitedSalaryCodes.Any())
                    salaryCodes = salaryCodes.Where(c => limitedSalaryCodes.Any(x => x.Id == c.IdLonn));
            }
            if (orderCategory >= 0)
            {
                salaryCodes = ValidateForOrderCategory(salaryCodes, orderCategory);
            }
            salaryCodes = FilteredSalaryCodeForEmployee(salaryCodes, employeeId, machineOwnerId);
            return salaryCodes.Select(x => new SalaryCode(x)).ToList();
        }

        #region - Private members -

        /// <summary>
        /// Keeps codes visible always, Project1 codes for category 0 and Project2 codes for
        /// category 1. For example, with category 2 only the always-visible codes remain.
        /// </summary>
        private IEnumerable<VSalaryCodeView> ValidateForOrderCategory(IEnumerable<VSalaryCodeView> salaryCodes, int orderCategory)
        {
            return salaryCodes.Where(s => s.VisForKategori == (int)LonnsArtCategoryVisible.Always || (orderCategory == 0 && s.VisForKategori == (int)LonnsArtCategoryVisible.Project1) || (orderCategory == 1 && s.VisForKategori == (int)LonnsArtCategoryVisible.Project2));
        }

        /// <summary>
        /// Any filter type not listed falls to the default and keeps every code, the same as All.
        /// </summary>
        private IEnumerable<VSalaryCodeView> FilteringByType(IEnumerable<VSalaryCodeView> salaryCodes, SalaryCodeFilteringType salaryCodeType)
        {
            switch (salaryCodeType)
            {
                case SalaryCodeFilteringType.All:
                    return salaryCodes;
                case SalaryCodeFilteringType.Hours:
                    return salaryCodes.Where(c => c.Enhet == (int)LonnsArtUnit.Hours);
                case SalaryCodeFilteringType.Km:
                    return salaryCodes.Where(c => c.Enhet == (int)LonnsArtUnit.Km);
                case SalaryCodeFilteringType.HoursTravelLog:
                    return salaryCodes.Where(c => c.Enhet == (int)LonnsArtUnit.Hours && c.ABAX == 1);
                case SalaryCodeFilteringType.KmTravelLog:
                    return salaryCodes.Where(c => c.Enhet == (int)LonnsArtUnit.Km && c.ABAX == 1);
                case SalaryCodeFilteringType.IncomeCategoryHoursTravelLog:
                    // Compares hours types by their numeric enum value, so only types ordered
                    // before the bonus type pass.
                    return salaryCodes.Where(c => c.Enhet == (int)LonnsArtUnit.Hours && c.ABAX == 1 && c.HoursType < ((int)LonnsArtHoursType.HoursBonus));
                case SalaryCodeFilteringType.Parking:
                    return salaryCodes.Where(c => c.ABAXParkering == 1);
                case SalaryCodeFilteringType.TollRoad:
                    return salaryCodes.Where(c => c.ABAXBom == 1);
                case SalaryCodeFilteringType.Ferry:
                    return salaryCodes.Where(c => c.ABAXFerje == 1);
                case SalaryCodeFilteringType.TravelTimer:
                    return salaryCodes.Where(c => c.TravelTimerAllowed);
                case SalaryCodeFilteringType.WorkTimer:
                    return salaryCodes.Where(c => c.WorkTimerAllowed);
                case SalaryCodeFilteringType.BreakTimer:
                    return salaryCodes.Where(c => c.BreakTimerAllowed);
                case SalaryCodeFilteringType.Mileage:
                    return salaryCodes.Where(c => c.MileageAllowed);
                default:
                    return salaryCodes;
            }
        }

        /// <summary>
        /// Reads each parsed entry by position: field 0 is the code id, field 1 the signing flag
        /// and field 2 the registration flag, with both flags converted through an integer.
        /// </summary>
        private List<LimitedSalaryCodeModel> StdLonnsArtParse(byte[] categoryStdLonnsArt)
        {
            var result = new List<LimitedSalaryCodeModel>();
            var parsed = BlobParser.ParseBlob(categoryStdLonnsArt, true);
            foreach (var s in parsed)
            {
                result.Add(new LimitedSalaryCodeModel
                {
                    Id = Convert.ToInt32(s[0]),
                    SigningMandatory = Convert.ToBoolean(Convert.ToInt32(s[1])),
                    AvailableForRegistration = Convert.ToBoolean(Convert.ToInt32(s[2])),
                });
            }

            return result;
        }

        /// <summary>
        /// The machine owner gets only the codes flagged as machine-owner codes. Any other employee
        /// gets only the codes whose ids appear in that employee's own list of codes. A missing
        /// employee or an empty list yields no codes.
        /// </summary>
        private IEnumerable<VSalaryCodeView> FilteredSalaryCodeForEmployee(IEnumerable<VSalaryCodeView> salaryCodes, int employeeId, int machineOwnerId)
        {
            if (employeeId != machineOwnerId)
            {
                var employee = _ansatteViewRepo.Get(x => x.IdAns == employeeId).FirstOrDefault();
                List<int> otherEmployeeSalaryCodes = null;
                try
                {
                    // The list is split on spaces and tabs. Empty tokens from repeated or trailing
                    // separators are skipped.
                    if (!string.IsNullOrEmpty(employee?.OtherEmployeeSalaryCodes))
                        otherEmployeeSalaryCodes = employee?.OtherEmployeeSalaryCodes?.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)?.Select(int.Parse)?.ToList();
                }
                catch (Exception)
                {
                    // If int.Parse rejects any single token, the whole list is dropped and the
                    // employee gets no codes, not just the valid ones. For example, "12 x" gives
                    // no codes at all.
                    otherEmployeeSalaryCodes = null;
                }

                // Returns an empty list rather than null, so callers can keep chaining filters on
                // the result.
                return otherEmployeeSalaryCodes == null ? new List<VSalaryCodeView>() : salaryCodes.Where(c => otherEmployeeSalaryCodes.Any(x => x == c.IdLonn));
            }
            else
            {
                return salaryCodes.Where(c => c.MachineOwner);
            }
        }

        #endregion
    }
}
