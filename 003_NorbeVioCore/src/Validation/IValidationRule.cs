/*
 * A generic rule where Check tests a value and ValidationMessage holds settable text.
 */
namespace NorbeVio.Core.Validation
{
	public interface IValidationRule<T>
	{
		string ValidationMessage { get; set; }
		bool Check(T value);
	}
}
