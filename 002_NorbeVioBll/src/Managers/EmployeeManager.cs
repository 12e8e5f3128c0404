/*
 * Looks up employees and formats their display names. GetEmployees is the central path. It asks a
 * static cache, shared by every instance, for the list stored under its own method name together
 * with the current state of a change collector for the Ansatte table. It reloads from the
 * repository only when the cache returns null. GetEmployeeById and the id overload of
 * GetEmployeeName build on that cached list, while GetActiveEmployees always queries the
 * repository. EmployeeManagerWrapper forwards each IEmployeeManager call unchanged to the manager
 * reached through its base class's _lazy.Value.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Bll.Models;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Models;
using NorbeVio.Bll.Converters;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{ 
    public class EmployeeManager : IEmployeeManager
    {
        /// <summary>
        /// Static, so one cache and one change collector serve all instances of the manager.
        /// </summary>
        private static ICache _cache = new ConcurrentMemoryCache();
        private static MultipleTableChangeCollector _employeeTableChangeCollector = new MultipleTableChangeCollector(new List<string>
        {
            "Ansatte"
        });

        private readonly IAnsatteRepository _employeeRepository;
        private readonly ISettingsLocalRepository _settingsLocalRepository;

        public EmployeeManager(IAnsatteRepository employeeRepository, ISettingsLocalRepository settingsLocalRepository)
        {
            _employeeRepository = employeeRepository;
            _settingsLocalRepository = settingsLocalRepository;
        }

        public Employee GetEmployeeById(int id)
        {
            // Find yields null when no id matches, and GetEmployeeName turns that null into an
            // empty string.
            return GetEmployees().Find(x => x.Id == id);
        }

        public List<Employee> GetEmployees()
        {
            var result = _cache.GetObject<List<Employee>>(nameof(GetEmployees), _employeeTableChangeCollector.GetState());

            if (result == null)
            {
                result = _employeeRepository.Get().Select(x => new Employee(x)).ToList();
                _cache.SetObjectAsStrongReference(nameof(GetEmployees), result, _employeeTableChangeCollector.GetState());
            }


            // Returns a new list on each call, so a caller adding or removing items leaves the
            // cached list intact; the Employee objects themselves are shared.
            return result.ToList();
        }

        public string GetEmployeeName(Employee employee)
        {
            if (employee == null)
            {
                return string.Empty;
            }

            // Whether the employee number appears in the name comes from the VisAnsNr flag on the
            // first local settings record.
            var shouldIncludeEmployeeNumber = _settingsLocalRepository.FirstOrDefault().VisAnsNr;

            return TextFormatters.EmployeeFormatting(employee.BackofficeId, employee.Name, shouldIncludeEmployeeNumber);
        }

        public string GetEmployeeName(int employeeId)
        {
            var employee = GetEmployeeById(employeeId);
            return GetEmployeeName(employee);
        }

        public List<Employee> GetActiveEmployees()
        {
            // Not cached: every call hits the repository and builds new Employee objects.
            return _employeeRepository.GetActiveEmployees().Select(x => new Employee(x)).ToList();
        }
    }
    
    public class EmployeeManagerWrapper : ContainerObjectWrapper<IEmployeeManager>, IEmployeeManager
    {
        public Employee GetEmployeeById(int id)
        {
            return _lazy.Value.GetEmployeeById(id);
        }

        public List<Employee> GetEmployees()
        {
            return _lazy.Value.GetEmployees();
        }

        public string GetEmployeeName(Employee employee)
        {
            return _lazy.Value.GetEmployeeName(employee);
        }

        public List<Employee> GetActiveEmployees()
        {
            return _lazy.Value.GetActiveEmployees();
        }

        public string GetEmployeeName(int employeeId)
        {
            return _lazy.Value.GetEmployeeName(employeeId);
        }

        public EmployeeManagerWrapper(System.Func<IEmployeeManager> factory) : base(factory)
        {
        }
    }
}
