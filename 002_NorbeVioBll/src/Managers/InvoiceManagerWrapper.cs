/*
 * Forwards each invoice manager call unchanged to the instance behind _lazy.Value; the constructor
 * only passes the factory to the base class.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class InvoiceManagerWrapper : ContainerObjectWrapper<IInvoiceManager>, IInvoiceManager
    {
        public List<InvoiceTypeModel> GetInvoiceTypes() => _lazy.Value.GetInvoiceTypes();

        public InvoiceTypeModel GetInvoiceById(int id) => _lazy.Value.GetInvoiceById(id);

        public InvoiceManagerWrapper(Func<IInvoiceManager> factory)
            : base(factory)
        {
        }
    }
}
