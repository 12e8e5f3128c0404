/*
 * Declares read access to invoice types, either as a full list or as one InvoiceTypeModel looked
 * up by id.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IInvoiceManager
    {
        List<InvoiceTypeModel> GetInvoiceTypes();

        InvoiceTypeModel GetInvoiceById(int id);
    }
}
