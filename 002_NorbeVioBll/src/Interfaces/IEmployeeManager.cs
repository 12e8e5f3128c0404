/*
 * Employee lookups by id, all employees or the active ones only. A name can be built from an
 * Employee or from an id through two overloads.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IEmployeeManager
    {
        Employee GetEmployeeById(int id);

        List<Employee> GetEmployees();

        string GetEmployeeName(Employee employee);

        List<Employee> GetActiveEmployees();

        string GetEmployeeName(int employeeId);
    }
}
