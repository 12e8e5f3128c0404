/*
 * Forwards GetDepartmentStoreCount unchanged to the IDepartmentStoreManager in _lazy.Value from
 * the ContainerObjectWrapper base, which receives the constructor's factory.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using System;

namespace NorbeVio.Bll.Managers
{
    public class DepartmentStoreManagerWrapper : ContainerObjectWrapper<IDepartmentStoreManager>, IDepartmentStoreManager
    {
        public int GetDepartmentStoreCount()
        {
            return _lazy.Value.GetDepartmentStoreCount();
        }

        public DepartmentStoreManagerWrapper(Func<IDepartmentStoreManager> factory) : base(factory) { }
    }
}
