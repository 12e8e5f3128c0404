/*
 * Answers GetDepartmentStoreCount with the unfiltered row count of the HovedLager repository,
 * holding no state beyond that repository.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using System;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class DepartmentStoreManager : IDepartmentStoreManager
    {
        private readonly IHovedLagerRepository _hovedLagerRepository;

        public DepartmentStoreManager(IHovedLagerRepository hovedLagerRepository)
        {
            _hovedLagerRepository = hovedLagerRepository;
        }

        public int GetDepartmentStoreCount()
        {
            return _hovedLagerRepository.Count();
        }
    }
}
