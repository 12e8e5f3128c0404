namespace NorbeVio.Core.Composition
{
	/// <summary>
	/// Marks a view whose view model ViewModelLocator.AutoWireViewModel attaches.
	/// </summary>
	public interface IAutoWireViewModel
	{
	}
}
