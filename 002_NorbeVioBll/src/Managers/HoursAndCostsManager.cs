/*
 * Business logic for hours-and-costs entries on an order. It filters and sorts rows from a list
 * view, and it reads and writes TidAnnet entities, mirroring them into Timeliste timesheet rows.
 * It also answers hour, distance and count questions by delegating to the repository, and it picks
 * the employees who may be chosen for hour entry. The save path runs in a set order: SaveHour
 * gives the model a local id if it has none, maps it onto a new or existing entity, and creates or
 * updates that entity. SaveHourTimelist or PrepareTimelist then find the Timeliste row by that
 * same local id. The employee list is kept in a static cache shared by every instance, tied to the
 * state of the Ansatte and Settings tables.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Services;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Helpers;


namespace NorbeVio.Bll.Managers
{
    public class HoursAndCostsManager : IHoursAndCostsManager
    {
		/// <summary>
		/// Repository for the TidAnnet entities that SaveHour, Delete and the hour and distance
		/// totals work on.
		/// </summary>
		private readonly IHoursAndCostsRepository _hoursAndCostsRepository;
        /// <summary>
        /// Read-only view repository used for the filtered list, single view rows and the picker
        /// lists.
        /// </summary>
        private readonly IHoursAndCostsListViewRepository _hoursAndCostsListViewRepository;
        /// <summary>
        /// Timesheet repository; its rows are matched to entities through the local id.
        /// </summary>
        private readonly ITimelisteRepository _timelisteRepository;
        /// <summary>
        /// Category lookup used only by IsSignable.
        /// </summary>
        private readonly ICategoryRepository _categoryRepository;
        /// <summary>
        /// Supplies the rights flags and the machine owner's employee id that IncludeEmployee
        /// checks.
        /// </summary>
        private readonly ISettingsManager _settingsManager;
        private readonly IEmployeeManager _employeeManager;

        public HoursAndCostsManager(IHoursAndCostsRepository hoursAndCostsRepository, 
                                    IHoursAndCostsListViewRepository hoursAndCostsListViewRepository, 
                                    ITimelisteRepository timelisteRepository, 
                                    ICategoryRepository categoryRepository, 
                                    ISettingsManager settingsManager,
                                    IEmployeeManager employeeManager)
        {
            _hoursAndCostsRepository = hoursAndCostsRepository;
            _hoursAndCostsListViewRepository = hoursAndCostsListViewRepository;
            _timelisteRepository = timelisteRepository;
            _categoryRepository = categoryRepository;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
        }

        /// <summary>
        /// Applies the order and search filter, plus at most one sort key, to the view. If
        /// sortingId matches none of the cases, an empty ordering list is passed to the repository.
        /// Example: HoursAndCostsList_Date with a descending order adds Dato with asc set to false.
        /// </summary>
        public IEnumerable<VHoursAndCostsList> GetHoursAndCostsList(int orderId, SortingFieldId sortingId, SortingOrder sortingOrder, HcSearchParameters searchParams)
        {
            var expr = BuildSearchExpression(orderId, searchParams);


            var orderBy = new List<OrderByExpression<VHoursAndCostsList>>();

            // Only SortingOrder.Ascending gives true, so any other value sorts descending.
            var asc = SortingOrder.Ascending.Equals(sortingOrder);
            switch (sortingId)
            {
                case SortingFieldId.HoursAndCostsList_Date:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Dato, asc));
                    break;
                case SortingFieldId.HoursAndCostsList_CostElementId:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.LonnsartId, asc));
                    break;
                case SortingFieldId.HoursAndCostsList_CostElementName:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Beskrivelse, asc));
                    break;
                case SortingFieldId.HoursAndCostsList_EmployeeId:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.AnsattId, asc));
                    break;
                case SortingFieldId.HoursAndCostsList_EmployeeName:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.Navn, asc));
                    break;
                case SortingFieldId.HoursAndCostsList_IncomeCategory:
                    orderBy.Add(new OrderByExpression<VHoursAndCostsList>(o => o.FR_IncomeCategory, asc));
                    break;
            }

            return _hoursAndCostsListViewRepository.Get(expr, orderBy);
        }

        /// <summary>
        /// Starts from an order-number match and ANDs one clause for each filter that is set. A
        /// zero id means no filter on that field. Example: EmployeeId 5, SalaryCodeId 0 and
        /// ZeroQuantityOnly true give Ordrenummer == orderId &amp;&amp; IdAns == 5 &amp;&amp;
        /// Antall == 0. A null searchParams leaves only the order filter.
        /// </summary>
        private Expression<Func<VHoursAndCostsList, bool>> BuildSearchExpression(int orderId, HcSearchParameters searchParams)
        {
            Expression<Func<VHoursAndCostsList, bool>> expr = h => h.Ordrenummer == orderId;

            if (searchParams != null)
            {
                if (searchParams.EmployeeId != 0)
                {
                    // The lambda captures searchParams itself, so the id is read when the
                    // repository evaluates the expression, not when this line runs.
                    expr = expr.And(h => h.IdAns == searchParams.EmployeeId);
                }

                if (searchParams.SalaryCodeId != 0)
                {
                    expr = expr.And(h => h.Idlonn == searchParams.SalaryCodeId);
                }

                if (searchParams.ZeroQuantityOnly)
                {
                    expr = expr.And(h => h.Antall == 0);
                }
            }

            return expr;
        }

        /// <summary>
        /// Returns the first view row with this IdTid, or null when none matches.
        /// </summary>
        public VHoursAndCostsList GetHoursAndCostsListViewById(int hoursAndCostId)
        {
            Expression<Func<VHoursAndCostsList, bool>> expr = x => x.IdTid == hoursAndCostId;

            var result = _hoursAndCostsListViewRepository.Get(expr).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Removes the entity and then the timesheet row that shares its local id and order number.
        /// </summary>
        public void Delete(int hoursAndCostId)
        {
            var hasAnnet = _hoursAndCostsRepository.FindById(hoursAndCostId);
            // The local id and order number are read before Remove because they are the only link
            // to the matching timesheet row.
            string localId = hasAnnet.LokalID;
            int orderId = hasAnnet.Ordrenummer;

            _hoursAndCostsRepository.Remove(hasAnnet);

            _timelisteRepository.RemoveByOrderAndLocalId(localId, orderId);

        }

        public IEnumerable<PickerItemInfo> GetAssignedEmployees(int orderId)
        {
            return _hoursAndCostsListViewRepository.GetAssignedEmployees(orderId);
        }

        public IEnumerable<PickerItemInfo> GetAssignedSalaryCodes(int orderId)
        {
            return _hoursAndCostsListViewRepository.GetAssignedSalaryCodes(orderId);
        }

        public double GetAllUsersHoursToday()
        {
            return _hoursAndCostsRepository.GetHoursToday();
        }

        /// <summary>
        /// The three arguments are passed straight through; how zero ids are treated is up to the
        /// repository.
        /// </summary>
        public double GetHoursForOrder(int orderId, int salaryCodeId, int employeeId)
        {
            return _hoursAndCostsRepository.GetHoursUsed(orderId, salaryCodeId, employeeId);
        }

        public double GetDistanceForOrder(int orderId, int salaryCodeId)
        {
            return _hoursAndCostsRepository.GetDistanceForOrder(orderId, salaryCodeId);
        }

        /// <summary>
        /// Returns the raw entity, unlike GetHoursAndCostById, which maps it to a HoursAndCost
        /// model.
        /// </summary>
        public TidAnnet GetHoursAndCostsById(int hoursAndCostsId)
        {
            return _hoursAndCostsRepository.FindById(hoursAndCostsId);
        }

        /// <summary>
        /// Builds or reuses the cached list of eligible employees, then appends any forced ids
        /// missing from it. The cache holds a single entry under one fixed key, so calls that
        /// alternate flag values rebuild and overwrite it each time. Example: the cache holds the
        /// list for (true, false) and the call asks for (true, true), so the list is rebuilt. Then
        /// with forceIncludeIds {7}, employee 7 is fetched by id and appended if absent.
        /// </summary>
        public List<Employee> GetHoursAndCostsEmployees(bool includeSelf, bool includeOthers, HashSet<int> forceIncludeIds)
        {

            const string cacheKey = "GetHoursAndCostsEmployees";
            // The change-collector state goes with both the read and the write, so the entry is
            // tied to the state of the Ansatte and Settings tables.
            var data = _cache.GetObject<HoursAndCostsEmployeesMetadata>(cacheKey, _employeeTableChangeCollector.GetState());
            // A stored entry is reused only when both include flags match; forceIncludeIds plays
            // no part in the cached data.
            if (data == null || data.IncludeSelf != includeSelf || data.IncludeOthers != includeOthers)
            {

                // Settings are fetched inside the predicate, once for the settings object and once
                // for IdAns, and again for every employee. IdAns is the machine owner id that
                // IncludeEmployee compares against.
                var allEmployees = _employeeManager.GetEmployees().Where(employee => IncludeEmployee(employee, _settingsManager.GetSettings(), _settingsManager.GetSettings().IdAns, includeSelf, includeOthers))
                    .ToList();

                data = new HoursAndCostsEmployeesMetadata { Employees = allEmployees, IncludeSelf = includeSelf, IncludeOthers = includeOthers };
                _cache.SetObjectAsStrongReference(cacheKey, data, _employeeTableChangeCollector.GetState());

            }

            // Copies the cached list so that appending forced employees below leaves the cached
            // list unchanged.
            var result = data.Employees.ToList();

            if (forceIncludeIds != null && forceIncludeIds.Any())
            {
                foreach(var id in forceIncludeIds)
                {
                    // Skips ids already in the list, so a forced id never adds a second copy.
                    if (!result.Any(x => x.Id == id))
                    {
                        result.Add(_employeeManager.GetEmployeeById(id));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Includes the machine owner only when includeSelf is set. Any other employee needs
        /// includeOthers, plus either the Hours right with the TimeAllowed employee flag or the
        /// Lisenser right with the TimeAllowedLicense flag. Example: owner 3 and includeSelf false
        /// excludes employee 3 whatever its flags. Employee 4 with TimeAllowed, under settings that
        /// hold Hours, is included when includeOthers is true.
        /// </summary>
        private bool IncludeEmployee(Employee employee, Settings settings, int machineOwnerId, bool includeSelf, bool includeOthers)
        {
            var employeeSettings = employee.Settings;
            return (employee.Id == machineOwnerId && includeSelf) ||
                   (employee.Id != machineOwnerId && settings.Rettigheter.HasFlag(SettingsRights.Hours) && employeeSettings.HasFlag(EmployeeSettings.TimeAllowed) && includeOthers) ||
                   (employee.Id != machineOwnerId && settings.Rettigheter.HasFlag(SettingsRights.Lisenser) && employeeSettings.HasFlag(EmployeeSettings.TimeAllowedLicense) && includeOthers);
        }

        

        public HoursAndCost GetHoursAndCostById(int id)
        {
            var entity = _hoursAndCostsRepository.FindById(id);

            return MapTidAnnetToHoursAndCost(entity);
        }

        /// <summary>
        /// Select is lazy, so each entity is mapped only as the result is enumerated.
        /// </summary>
        public IEnumerable<HoursAndCost> GetHoursAndCosts()
        {
            return _hoursAndCostsRepository.Get().Select(MapTidAnnetToHoursAndCost);
        }

        public double GetHoursForDate(long employeeId, long salaryCodeId, DateTime date, string localId)
        {
            return _hoursAndCostsRepository.GetHoursForDate(employeeId, salaryCodeId, date, localId);
        }

        public double GetHoursForDateSpan(long employeeId, long salaryCodeId, DateTime fromDate, DateTime toDate, string localId)
        {
            return _hoursAndCostsRepository.GetHoursForDateSpan(employeeId, salaryCodeId, fromDate, toDate, localId);
        }

        public long GetMaxTimesPerSalaryCode(DateTime date, long employeeId, long salaryCodeId, string localId)
        {
            return _hoursAndCostsRepository.GetMaxTimesPerSalaryCode(date, employeeId, salaryCodeId, localId);
        }

        /// <summary>
        /// Saves the model as a TidAnnet entity and writes the resulting id back to model.Id. It
        /// returns the repository's create or update result.
        /// </summary>
        public int SaveHour(HoursAndCost model)
        {
            // The local id is assigned before mapping, so the entity and any timesheet row saved
            // later from this model share it.
            if (string.IsNullOrEmpty(model.LocalId))
            {
                model.LocalId = GenerateLocalId();
            }

            // The lookup key is model.Id; when nothing matches, a fresh entity is used, but
            // mapping then copies model.Id into IdTid.
            var entity = _hoursAndCostsRepository.FirstOrDefault(h => h.IdTid == model.Id) ?? new TidAnnet();
            
           

            MapHoursAndCostToTidAnnet(entity, model);
            int saveResult = SaveTidAnnet(entity);
            // After a create, IdTid holds the id from GetNextId, so the caller's model learns the
            // new id here.
            model.Id = entity.IdTid;
            return saveResult;
        }

        /// <summary>
        /// Treats IdTid 0 as new and any other value, including negative ones, as existing. A new
        /// entity gets its id from GetNextId before Create; otherwise Update runs.
        /// </summary>
        private int SaveTidAnnet(TidAnnet entity)
        {
            if (entity.IdTid != 0)
            {
                return _hoursAndCostsRepository.Update(entity);
            }

            entity.IdTid = _hoursAndCostsRepository.GetNextId();
            return _hoursAndCostsRepository.Create(entity);
        }

        /// <summary>
        /// Finds the timesheet row by local id and updates it, or creates a new row when none is
        /// found. An empty local id always leads to a new row, because no lookup is made.
        /// </summary>
        public void SaveHourTimelist(HoursAndCost model)
        {
            Timeliste timeliste = null;
            var isNew = false;
            if (!string.IsNullOrEmpty(model.LocalId))
            {
                timeliste = _timelisteRepository.FirstOrDefault(t => t.LokalId == model.LocalId);
            }

            if (timeliste == null)
            {
                isNew = true;
                timeliste = new Timeliste();
            }
            // Mapping happens before the create or update branch, so both paths store the same
            // field values.
            MapHoursAndCostToTimelist(timeliste, model);

            if (isNew)
            {
                _timelisteRepository.Create(timeliste);
            }
            else
            {
                _timelisteRepository.Update(timeliste);
            }
        }

        /// <summary>
        /// Reloads the entity, maps it to a model and writes the timesheet row from it.
        /// Timesheet-only model fields that MapTidAnnetToHoursAndCost does not set keep the
        /// HoursAndCost defaults.
        /// </summary>
        public void PrepareTimelist(int hoursAndCostId)
        {
            var hoursAndCost = GetHoursAndCostById(hoursAndCostId);
            SaveHourTimelist(hoursAndCost);
        }

        /// <summary>
        /// Returns true only when the category exists and its StdLonnsArt blob has an item whose
        /// first element equals the salary code id as text and whose second element is "1".
        /// Example: salaryCodeId 12 matches an item with [0] == "12"; a [1] of "1" gives true, any
        /// other value gives false. A missing category, an empty blob or no match also gives false.
        /// </summary>
        public bool IsSignable(int categoryId, int salaryCodeId)
        {
            var category = _categoryRepository.FirstOrDefault(c => c.ID_Kategori == categoryId);
            if (category != null)
            {
                var items = BlobParser.ParseBlob(category.StdLonnsArt, true);
                if (items.Any())
                {
                    // Only the first item with a matching code is checked, so later duplicates of
                    // the same code are ignored.
                    var item = items.FirstOrDefault(c => c[0] == salaryCodeId.ToString());
                    if (item != null && item[1] == "1")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies entity fields into a new model. The listed text fields turn null into an empty
        /// string, while the addresses and trailer comment are copied as they are and may stay
        /// null.
        /// </summary>
        public HoursAndCost MapTidAnnetToHoursAndCost(TidAnnet tidAnnet)
        {
            var result = new HoursAndCost
            {
                Id = tidAnnet.IdTid,
                OrderId = tidAnnet.Ordrenummer,
                EmployeeId = tidAnnet.IdAns,
                SalaryCodeId = tidAnnet.IdLonn,
                Date = tidAnnet.DatoDate,
                Amount = tidAnnet.Antall,
                Grouping1 = tidAnnet.KB1 ?? string.Empty,
                Grouping2 = tidAnnet.KB2 ?? string.Empty,
                Grouping3 = tidAnnet.Fase,
                Locked = tidAnnet.Locked,
                LocalId = tidAnnet.LokalID,
                Info = tidAnnet.Info ?? string.Empty,
                AntallFaktura = tidAnnet.AntallFaktura,
                FromTime = tidAnnet.TidFra ?? string.Empty,
                ToTime = tidAnnet.TidTil ?? string.Empty,
                VoucherExists = tidAnnet.BilagFinnes,
                Purpose = tidAnnet.Formal ?? string.Empty,
                DriverLogVisitedPerson = tidAnnet.BesokHvem ?? string.Empty,
                FromAddress = tidAnnet.AdresseFra,
                PassengerCount = tidAnnet.AntallPass,
                Trailer = tidAnnet.Tilhenger,
                BadRoad = tidAnnet.DaarligVei,
                DriverLogInfo = tidAnnet.KjorebokInfo ?? string.Empty,
                ToAddress = tidAnnet.AdresseTil,
                Rate = tidAnnet.Sats, 
                FK_SignedHours = tidAnnet.FR_SignedHours, 
                StartTime = tidAnnet.StartDateTime, 
                StopTime = tidAnnet.StopDateTime,
                RealStartTime = tidAnnet.ReellStartTid ?? string.Empty, 
                RealStopTime = tidAnnet.ReellSluttTid ?? string.Empty, 
                StartKmStand = tidAnnet.StartKmStand, 
                StopKmStand = tidAnnet.SluttKmStand, 
                FK_Appointment = tidAnnet.FR_Appointment, 
                PassengerListKm = tidAnnet.PassasjerNavnKm, 
                TrailerKm = tidAnnet.TilhengerKm, 
                TrailerComment = tidAnnet.TilhengerKommentar, 
                BadRoadKm = tidAnnet.DaarligVeiKm, 
                InvoiceCostType = tidAnnet.InvoiceCostType, 
                FK_Installation = tidAnnet.FR_Installation, 
                Price = tidAnnet.Price, 
                PriceOrigin = tidAnnet.PriceOrigin, 
                Cost = tidAnnet.Cost, 
                CostOrigin = tidAnnet.CostOrigin, 
                FK_IncomeCategory = tidAnnet.FR_IncomeCategory, 
                PriceBasis = tidAnnet.PriceBasis, 
                PriceDiscount = tidAnnet.PriceDiscount
            };
            return result;
        }

        /// <summary>
        /// Copies every model field onto the entity, including Id into IdTid. The flags and times
        /// are derived rather than copied.
        /// </summary>
        private static void MapHoursAndCostToTidAnnet(TidAnnet tidAnnet, HoursAndCost model)
        {
            tidAnnet.IdTid = model.Id;
            tidAnnet.AdresseFra = model.FromAddress;
            tidAnnet.AdresseTil = model.ToAddress;
            tidAnnet.Antall = model.Amount;
            tidAnnet.AntallFaktura = model.AntallFaktura;
            tidAnnet.AntallPass = model.PassengerCount;
            tidAnnet.BesokHvem = model.DriverLogVisitedPerson;
            tidAnnet.BilagFinnes = model.VoucherExists;
            tidAnnet.Cost = model.Cost;
            tidAnnet.CostOrigin = model.CostOrigin;
            // The bad-road flag is derived, not copied: 1 when BadRoadKm is above zero, else 0.
            // Example: 12 km gives 1 and 0 km gives 0.
            tidAnnet.DaarligVei = model.BadRoadKm > 0 ? 1 : 0; tidAnnet.DaarligVeiKm = model.BadRoadKm;
            tidAnnet.DatoDate = model.Date;
            tidAnnet.Fase = model.Grouping3;
            tidAnnet.Formal = model.Purpose;
            tidAnnet.FR_Appointment = model.FK_Appointment;
            tidAnnet.FR_IncomeCategory = model.FK_IncomeCategory;
            tidAnnet.FR_Installation = model.FK_Installation;
            tidAnnet.FR_SignedHours = model.FK_SignedHours;
            tidAnnet.IdAns = model.EmployeeId;
            tidAnnet.IdLonn = model.SalaryCodeId;
            tidAnnet.Info = model.Info;
            tidAnnet.InvoiceCostType = model.InvoiceCostType;
            tidAnnet.KB1 = model.Grouping1;
            tidAnnet.KB2 = model.Grouping2;
            tidAnnet.KjorebokInfo = model.DriverLogInfo;
            tidAnnet.Locked = model.Locked;
            tidAnnet.LokalID = model.LocalId;
            tidAnnet.Ordrenummer = model.OrderId;
            tidAnnet.PassasjerNavnKm = model.PassengerListKm;
            tidAnnet.Price = model.Price;
            tidAnnet.PriceBasis = model.PriceBasis;
            tidAnnet.PriceDiscount = model.PriceDiscount;
            tidAnnet.PriceOrigin = model.PriceOrigin;
            tidAnnet.ReellSluttTid = model.RealStopTime;
            tidAnnet.ReellStartTid = model.RealStartTime;
            tidAnnet.Sats = model.Rate;
            tidAnnet.SluttKmStand = model.StopKmStand;
            // A null StopTime becomes the default DateTime value; StartTime below is handled the
            // same way.
            tidAnnet.StopDateTime = model.StopTime.GetValueOrDefault();
            tidAnnet.StartKmStand = model.StartKmStand;
            tidAnnet.StartDateTime = model.StartTime.GetValueOrDefault();
            tidAnnet.TidFra = model.FromTime;
            tidAnnet.TidTil = model.ToTime;
            // Same rule as the bad-road flag: TrailerKm 15 sets Tilhenger to 1, and 0 sets it to
            // 0.
            tidAnnet.Tilhenger = model.TrailerKm > 0 ? 1 : 0; tidAnnet.TilhengerKm = model.TrailerKm;
            tidAnnet.TilhengerKommentar = model.TrailerComment;
        }

        /// <summary>
        /// Fills a timesheet row with the same fields as the entity mapping plus timesheet-only
        /// ones such as descriptions, customer name and workplace. It does not set Locked,
        /// InvoiceCostType, FR_Installation or any row id.
        /// </summary>
        public static void MapHoursAndCostToTimelist(Timeliste timeliste, HoursAndCost model)
        {
            timeliste.AdresseFra = model.FromAddress;
            timeliste.AdresseTil = model.ToAddress;
            timeliste.Antall = model.Amount;
            timeliste.AntallFaktura = model.AntallFaktura;
            timeliste.AntallPass = model.PassengerCount;
            timeliste.BesokHvem = model.DriverLogVisitedPerson;
            timeliste.BilagFinnes = model.VoucherExists;
            timeliste.Cost = model.Cost;
            timeliste.CostOrigin = model.CostOrigin;
            timeliste.DaarligVei = model.BadRoadKm > 0 ? 1 : 0; timeliste.DaarligVeiKm = model.BadRoadKm;
            timeliste.DatoDate = model.Date;
            timeliste.Fase = model.Grouping3;
            timeliste.Formal = model.Purpose;
            timeliste.FR_Appointment = model.FK_Appointment;
            timeliste.FR_IncomeCategory = model.FK_IncomeCategory;
            timeliste.FR_SignedHours = model.FK_SignedHours;
            timeliste.IdAns = model.EmployeeId;
            timeliste.IdLonn = model.SalaryCodeId;
            timeliste.Info = model.Info;
            timeliste.KB1 = model.Grouping1;
            timeliste.KB2 = model.Grouping2;
            timeliste.KjorebokInfo = model.DriverLogInfo;
            timeliste.PassasjerNavnKm = model.PassengerListKm;
            timeliste.Price = model.Price;
            timeliste.PriceBasis = model.PriceBasis;
            timeliste.PriceDiscount = model.PriceDiscount;
            timeliste.PriceOrigin = model.PriceOrigin;
            timeliste.ReellSluttTid = model.RealStopTime;
            timeliste.ReellStartTid = model.RealStartTime;
            timeliste.Sats = model.Rate;
            timeliste.SluttKmStand = model.StopKmStand;
            timeliste.StopDateTime = model.StopTime.GetValueOrDefault();
            timeliste.StartKmStand = model.StartKmStand;
            timeliste.StartDateTime = model.StartTime.GetValueOrDefault();
            timeliste.TidFra = model.FromTime;
            timeliste.TidTil = model.ToTime;
            timeliste.Tilhenger = model.TrailerKm > 0 ? 1 : 0; timeliste.TilhengerKm = model.TrailerKm;
            timeliste.TilhengerKommentar = model.TrailerComment;
            timeliste.Arbeidssted = model.TimelisteWorkplaceAddress;
            // IdOrdre takes the order id, while Ordrenummer below takes the separate
            // TimelistOrderNumber value.
            timeliste.IdOrdre = model.OrderId;
            timeliste.KB1Beskrivelse = model.Grouping1Description;
            timeliste.KB2Beskrivelse = model.Grouping2Description;
            timeliste.FaseBeskrivelse = model.Grouping3Description;
            timeliste.KundeNavn = model.TimelistCustomerName;
            timeliste.LokalId = model.LocalId;
            timeliste.Ordrenummer = model.TimelistOrderNumber;
            // The bool becomes 1 for true and 0 for false.
            timeliste.Signable = model.TimelisteSignable ? 1 : 0;
        }

        /// <summary>
        /// Local ids come from the repository; SaveHour calls this when a model arrives without
        /// one.
        /// </summary>
        public string GenerateLocalId()
        {
            return _hoursAndCostsRepository.GenerateLocalId();
        }

        /// <summary>
        /// Counts the order's rows with a negative IdTid and returns true when there is at least
        /// one.
        /// </summary>
        public bool HasUnsyncedEntries(int orderId)
        {
            return _hoursAndCostsRepository.Count(hc => hc.Ordrenummer == orderId && hc.IdTid < 0) > 0;
        }


        //CACHING
        private static ICache _cache = new ConcurrentMemoryCache();


        /// <summary>
        /// Static like the cache, so one state tracker for the Ansatte and Settings tables serves
        /// every instance.
        /// </summary>
        private static MultipleTableChangeCollector _employeeTableChangeCollector =
                    new MultipleTableChangeCollector(new[] { "Ansatte", "Settings" });
        
        /// <summary>
        /// Stores the employee list with the include flags it was built for, so a request with
        /// other flags can tell the entry does not apply.
        /// </summary>
        private class HoursAndCostsEmployeesMetadata
        {
            public List<Employee> Employees { get; set; }
            public bool IncludeSelf { get; set; }
            public bool IncludeOthers { get; set; }
        }
    }
}
