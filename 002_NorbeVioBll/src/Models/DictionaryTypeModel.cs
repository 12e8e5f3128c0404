/*
 * Wraps a DictionaryTypeInfo and reads its Navn and ID_Teksttype through as Name and Id on each
 * access.
 */
using NorbeVio.Dal.Models;
namespace NorbeVio.Bll.Models
{
	public class DictionaryTypeModel
	{
		private DictionaryTypeInfo _entity;
		#region Constructors

		public DictionaryTypeModel(DictionaryTypeInfo entity)
		{
			this._entity = entity;
		}
		#endregion
		#region Properties

		public string Name { get { return this._entity.Navn; } }
		public int Id { get { return this._entity.ID_Teksttype; } }
		#endregion
	}
}
