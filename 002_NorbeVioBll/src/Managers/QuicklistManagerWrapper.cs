/*
 * Exposes the quick list operations through a wrapper that implements the same interface as
 * QuicklistManager. The constructor gives a factory to the ContainerObjectWrapper base class, and
 * every method passes its arguments unchanged to the instance reached through _lazy.Value,
 * returning that instance's result without changing it.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
	public class QuicklistManagerWrapper : ContainerObjectWrapper<IQuicklistManager>, IQuicklistManager
	{
		/// <summary>
		/// The factory is stored by the base class rather than called here; the forwarding methods
		/// reach the resulting instance through _lazy.Value.
		/// </summary>
		public QuicklistManagerWrapper(System.Func<IQuicklistManager> factory)
			: base(factory)
		{
		}

		public QuicklistModel GetQuicklist(int quicklistId)
		{
			return _lazy.Value.GetQuicklist(quicklistId);
		}

		public QuickListItemModel GetQuicklistItem(int quicklistItemId)
		{
			return _lazy.Value.GetQuicklistItem(quicklistItemId);
		}

		/// <summary>
		/// The returned value is whatever the underlying manager returns, which for
		/// QuicklistManager is the id of the newly created list.
		/// </summary>
		public int CreateQuicklist(QuicklistModel quicklist, int copyFromQuicklistId)
		{
			return _lazy.Value.CreateQuicklist(quicklist, copyFromQuicklistId);
		}

		public void UpdateQuicklist(QuicklistModel quicklist)
		{
			_lazy.Value.UpdateQuicklist(quicklist);
		}

		public void CreateQuicklistItem(QuickListItemModel quicklist)
		{
			_lazy.Value.CreateQuicklistItem(quicklist);
		}

		public void UpdateQuicklistItem(QuickListItemModel quicklist)
		{
			_lazy.Value.UpdateQuicklistItem(quicklist);
		}

		public bool IsQuicklistNameUnique(int id, string name)
		{
			return _lazy.Value.IsQuicklistNameUnique(id, name);
		}

		public List<QuicklistModel> GetAllQuicklists()
		{
			return _lazy.Value.GetAllQuicklists();
		}

		public void DeleteQuickList(int id)
		{
			_lazy.Value.DeleteQuickList(id);
		}

		public void DeleteQuickListItem(int id)
		{
			_lazy.Value.DeleteQuickListItem(id);
		}

		public List<VQuickListItemModel> GetQuickListItemModels(int quicklistId)
		{
			return _lazy.Value.GetQuickListItemModels(quicklistId);
		}

		public VQuickListItemModel GetQuickListItemModel(int quicklistItemId)
		{
			return _lazy.Value.GetQuickListItemModel(quicklistItemId);
		}

		public List<int> GetNotEmptyQuickListsIds()
		{
			return _lazy.Value.GetNotEmptyQuickListsIds();
		}

		public bool HasNotEmptyQuickLists()
		{
			return _lazy.Value.HasNotEmptyQuickLists();
		}
	}
}
