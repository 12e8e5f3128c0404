/*
 * Exposes the base async repository for VSalaryCodeView and adds no members.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SalaryCodeViewRepository : BaseRepositoryAsync<VSalaryCodeView>, ISalaryCodeViewRepository
    {
    }
}
