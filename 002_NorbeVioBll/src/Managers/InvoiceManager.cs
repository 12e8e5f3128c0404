/*
 * Holds three fixed invoice types, with ids 0 to 2 and localized names, and looks them up by id.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class InvoiceManager : IInvoiceManager
    {
        private readonly List<InvoiceTypeModel> allInvoices = new List<InvoiceTypeModel>()
        {
            new InvoiceTypeModel(SharedStrings.InvoiceType_OnAccount, 0),
            new InvoiceTypeModel(SharedStrings.InvoiceType_Quotation, 1),
            new InvoiceTypeModel(SharedStrings.InvoiceType_FixedPrice, 2)
        };

        public List<InvoiceTypeModel> GetInvoiceTypes()
        {
            // Returns the same list instance on every call, so a caller that modifies it changes
            // what every later call sees.
            return allInvoices;
        }

        public InvoiceTypeModel GetInvoiceById(int id)
        {
            // Yields null for any id outside 0 to 2, for example 3.
            return allInvoices.FirstOrDefault(invoice => invoice.Id == id);
        }
    }
}
