/*
 * Forwards every ICustomerManager call unchanged to the object returned by _lazy.Value, which
 * comes from the inherited ContainerObjectWrapper base. The constructor hands the supplied factory
 * to that base class. No member adds logic, so results, exceptions and returned tasks are exactly
 * those of the wrapped manager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#pragma warning disable S101 // Types should be named in PascalCase

namespace NorbeVio.Bll.Managers
{
	/// <summary>
	/// Implements ICustomerManager purely by delegation, so callers can depend on the interface
	/// while the concrete manager is supplied by a factory.
	/// </summary>
	public class CustomerManagerWrapper : ContainerObjectWrapper<ICustomerManager>, ICustomerManager
	{
		public IEnumerable<CustomerListItemModel> GetCustomerList(SortingInfo sortingInfo, CustomerSearchParameters searchParams, bool useCustomerViewNoEquipments)
		{
			return _lazy.Value.GetCustomerList(sortingInfo, searchParams, useCustomerViewNoEquipments);
		}

		/// <summary>
		/// The optional identifiers default to 0 and are passed through as given, so any handling
		/// of zero belongs to the wrapped manager.
		/// </summary>
		public Customer GetCustomer(int customerId, int installationId = 0, int orderId = 0, int quoteId = 0, int getByID = 0)
		{
			return _lazy.Value.GetCustomer(customerId, installationId, orderId, quoteId, getByID);
		}

		public Customer GetCustomer2(int customerId, int orderId)
		{
			return _lazy.Value.GetCustomer2(customerId, orderId);
		}

		public void AddCustomer(CustomerXmlModel customerXml)
		{
			_lazy.Value.AddCustomer(customerXml);
		}

		public int GetCustomerCountForList(bool useCustomerViewNoEquipments)
		{
			return _lazy.Value.GetCustomerCountForList(useCustomerViewNoEquipments);
		}

		public int GetCustomerCount()
		{
			return _lazy.Value.GetCustomerCount();
		}

		public IEnumerable<CustomerListItemModel> SortCustomers(IEnumerable<CustomerListItemModel> entities, SortingInfo sortingInfo)
		{
			return _lazy.Value.SortCustomers(entities, sortingInfo);
		}

		/// <summary>
		/// Returns the wrapped manager's task without awaiting it, so completion and failures
		/// surface to the caller's await.
		/// </summary>
		public Task DeleteAllCustomer()
		{
			return _lazy.Value.DeleteAllCustomer();
		}

		public bool UseCustomerViewNoEquipments()
		{
			return _lazy.Value.UseCustomerViewNoEquipments();
		}

		public CustomerListItemModel GetCustomerForList(int customerId)
		{
			return _lazy.Value.GetCustomerForList(customerId);
		}

		/// <summary>
		/// Only hands the factory to the base class; the wrapper itself stores nothing else.
		/// </summary>
		public CustomerManagerWrapper(Func<ICustomerManager> factory)
			: base(factory)
		{
		}
	}
}
