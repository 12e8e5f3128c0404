/*
 * Manages quick lists and the items that belong to them by mapping between business models and
 * data entities. Writes and single-row reads go through the table repositories for lists and
 * items. Overviews and item lists with joined employee, cost element and income category details
 * come from the two view repositories. An item belongs to its list through FR_QuickList, which is
 * how creating a copy, listing items and checking whether lists are empty all find the right rows.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{

	public class QuicklistManager : IQuicklistManager
	{
		private readonly IQuickListRepository _quickListRepository;
		private readonly IQuickListItemRepository _quickListItemRepository;
		private readonly IQuickListViewRepository _quickListViewRepository;
		private readonly IQuickListItemViewRepository _quickListItemViewRepository;

		/// <summary>
		/// Keeps four repositories: the two table repositories handle create, update, delete and
		/// lookup by id, and the two view repositories serve read-only listings with counts and
		/// joined names.
		/// </summary>
		public QuicklistManager(IQuickListRepository quickListRepository, IQuickListItemRepository quickListItemRepository, IQuickListViewRepository quickListViewRepository, IQuickListItemViewRepository quickListItemViewRepository)
		{
			_quickListRepository = quickListRepository;
			_quickListItemRepository = quickListItemRepository;
			_quickListViewRepository = quickListViewRepository;
			_quickListItemViewRepository = quickListItemViewRepository;
		}

		/// <summary>
		/// Only the id and name are filled in by MapToModel, so ItemsCount stays at its default
		/// here; use GetAllQuicklists when counts are needed.
		/// </summary>
		public QuicklistModel GetQuicklist(int quicklistId)
		{
			var entity = _quickListRepository.FindById(quicklistId);
			var model = new QuicklistModel();
			MapToModel(entity, model);
			return model;
		}

		/// <summary>
		/// Copies just the identifier and name, leaving every other model property untouched.
		/// </summary>
		public static void MapToModel(QuickList entity, QuicklistModel model)
		{
			model.IdQuickList = entity.ID_QuickList;
			model.Name = entity.Name;
		}

		/// <summary>
		/// The new list is created first so that its ID_QuickList is set before any items are
		/// re-pointed to it. With copyFromQuicklistId 5, every item whose FR_QuickList is 5 is
		/// loaded, its FR_QuickList is changed to the new id, and the whole set is passed to
		/// CreateAll. A value of 0 or less skips copying and yields an empty list.
		/// </summary>
		public int CreateQuicklist(QuicklistModel quicklist, int copyFromQuicklistId)
		{
			QuickList quickListDAL = new QuickList
			{
				Name = quicklist.Name
			};
			_quickListRepository.Create(quickListDAL);

			if (copyFromQuicklistId > 0)
			{
				var copyFromQuicklist = _quickListItemRepository.Get(quicklistItem => quicklistItem.FR_QuickList == copyFromQuicklistId).ToList();
				copyFromQuicklist.ForEach(delegate (QuickListItem quicklistItem)
				{
					quicklistItem.FR_QuickList = quickListDAL.ID_QuickList;
				});
				_quickListItemRepository.CreateAll(copyFromQuicklist);
			}

			return quickListDAL.ID_QuickList;
		}

		/// <summary>
		/// Builds a new entity from only the id and name rather than loading the stored row, and
		/// passes it to the repository's Update.
		/// </summary>
		public void UpdateQuicklist(QuicklistModel quicklist)
		{
			_quickListRepository.Update(new QuickList()
			{
				ID_QuickList = quicklist.IdQuickList,
				Name = quicklist.Name
			});
		}

		public void CreateQuicklistItem(QuickListItemModel quicklist)
		{
			_quickListItemRepository.Create(MapToEntity_QuicklistItem(quicklist));
		}

		public void UpdateQuicklistItem(QuickListItemModel quicklist)
		{
			_quickListItemRepository.Update(MapToEntity_QuicklistItem(quicklist));
		}
		/// <summary>
		/// An id of 0 means the list is not yet saved, so any list with the same name makes the
		/// name taken. For an existing list, its own row is excluded: with id 3 and name "A", list
		/// 3 named "A" is ignored, but a list 7 named "A" makes the result false.
		/// </summary>
		public bool IsQuicklistNameUnique(int id, string name)
		{
			return !_quickListRepository.Any(quicklist => ((id == 0) || quicklist.ID_QuickList != id) && quicklist.Name == name);
		}

		/// <summary>
		/// Reads from the list view because it supplies ItemsCount, which the list table does not
		/// provide to this manager.
		/// </summary>
		public List<QuicklistModel> GetAllQuicklists()
		{
			var query = _quickListViewRepository.Get();

			return query
					.Select(x => new QuicklistModel
					{
						IdQuickList = x.ID_QuickList,
						Name = x.Name,
						ItemsCount = x.ItemsCount

					}).ToList();
		}

		public void DeleteQuickList(int id)
		{
			_quickListRepository.DeleteQuickList(id);
		}

		/// <summary>
		/// An id with no matching item is ignored without error.
		/// </summary>
		public void DeleteQuickListItem(int id)
		{
			var item = _quickListItemRepository.FirstOrDefault(x => x.ID_QuickListItem == id);
			if (item != null)
			{
				_quickListItemRepository.Remove(item);
			}
		}

		/// <summary>
		/// Reads from the item view so that each row already carries employee, cost element and
		/// income category names and the consistency flags.
		/// </summary>
		public List<VQuickListItemModel> GetQuickListItemModels(int quicklistId)
		{
			var query = _quickListItemViewRepository.Get(x => x.FR_QuickList == quicklistId);
			return query.Select(x => MapToModel_VQuicklistItem(x)).ToList();
		}

		/// <summary>
		/// Returns null when no view row has the given item id.
		/// </summary>
		public VQuickListItemModel GetQuickListItemModel(int quicklistItemId)
		{
			var entity = _quickListItemViewRepository.FirstOrDefault(x => x.ID_QuickListItem == quicklistItemId);
			if (entity == null)
			{
				return null;
			}
			return MapToModel_VQuicklistItem(entity);
		}

		private VQuickListItemModel MapToModel_VQuicklistItem(VQuickListItem entity)
		{
			return new VQuickListItemModel
			{
				QuickListItemId = entity.ID_QuickListItem,
				FrQuickList = entity.FR_QuickList,
				FrCostElement = entity.FR_Lonnsart,
				CostElementIdBaksystem = entity.LonnsartID,
				CostElementDescription = entity.Beskrivelse,
				FrIncomeCategory = entity.FR_IncomeCategory,
				IncomeCategoryName = entity.IncomeCategoryName,
				IncomeCategoryId = entity.IncomeCategoryID,
				FrEmployee = entity.FR_Ansatt,
				EmployeeName = entity.Navn,
				EmployeeId = entity.AnsattID,
				Quantity = entity.Quantity,
				Unit = entity.Enhet,
				HoursType = entity.HoursType,
				MaxWeekForward = entity.MaxWeekForward,
				Info = entity.Info,
				EmployeeDepartmentName = entity.EmployeeDepartmentName,
				StartTime = entity.StartTimeDT,
				StopTime = entity.StopTimeDT,
				EmployeeDbConsistent = entity.AnsatteDbConsistent,
				CostElementDbConsistent = entity.LonnsartDbConsistent,
				IncomeCategoryDbConsistent = entity.IncomeCategoryDbConsistent
			};
		}

		public QuickListItemModel GetQuicklistItem(int quicklistItemId)
		{
			var entity = _quickListItemRepository.FindById(quicklistItemId);
			return MapToModel_QuicklistItem(entity);
		}

		/// <summary>
		/// Mirrors MapToEntity_QuicklistItem field for field, so a property added to one should be
		/// added to the other for items to round-trip.
		/// </summary>
		private QuickListItemModel MapToModel_QuicklistItem(QuickListItem entity)
		{
			return new QuickListItemModel
			{
				QuickListItemId = entity.ID_QuickListItem,
				FrQuickList = entity.FR_QuickList,
				FrCostElement = entity.FR_Lonnsart,
				FrEmployee = entity.FR_Ansatt,
				Quantity = entity.Quantity,
				Position = entity.Position,
				StartTime = entity.StartTimeDT,
				StopTime = entity.StopTimeDT,
				FrIncomeCategory = entity.FR_IncomeCategory,
				Info = entity.Info
			};
		}

		/// <summary>
		/// CreateQuicklistItem and UpdateQuicklistItem both build their entity here, so the model's
		/// QuickListItemId is carried into the entity in both cases.
		/// </summary>
		private static QuickListItem MapToEntity_QuicklistItem(QuickListItemModel model)
		{
			return new QuickListItem
			{
				ID_QuickListItem = model.QuickListItemId,
				FR_QuickList = model.FrQuickList,
				FR_Lonnsart = model.FrCostElement,
				FR_Ansatt = model.FrEmployee,
				Quantity = model.Quantity,
				Position = model.Position,
				StartTimeDT = model.StartTime,
				StopTimeDT = model.StopTime,
				FR_IncomeCategory = model.FrIncomeCategory,
				Info = model.Info
			};
		}

		public List<int> GetNotEmptyQuickListsIds()
		{
			return _quickListItemRepository.GetNotEmptyQuickListsIds();
		}

		/// <summary>
		/// True as soon as any item row exists in any list; it does not look at a particular list.
		/// </summary>
		public bool HasNotEmptyQuickLists()
		{
			return _quickListItemRepository.Any();
		}
	}
}
