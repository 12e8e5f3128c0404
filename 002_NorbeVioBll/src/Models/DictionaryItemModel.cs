/*
 * Wraps a DictionaryItem and exposes its Tekst as Text, read on each access; a null entity makes
 * that read throw.
 */
using NorbeVio.Dal.Models;
namespace NorbeVio.Bll.Models
{
	public class DictionaryItemModel
	{
		private DictionaryItem _entity;

		public string Text { get { return this._entity.Tekst; } }

		#region Constructors

		public DictionaryItemModel(DictionaryItem entity)
		{
			this._entity = entity;
		}
		#endregion
	}
}
