/*
 * Builds text asynchronously from a dictionary type, a starting text and a maximum length.
 */
using NorbeVio.Core.Enums;
using System.Threading.Tasks;

namespace NorbeVio.Controls.Form
{
	public interface IDictionarySupport
	{
		Task<string> BuildText(DictionaryType dictionaryType, string initialText, int maxLength);
	}
}
