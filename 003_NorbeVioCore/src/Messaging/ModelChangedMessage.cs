namespace NorbeVio.Core.Messaging
{
	/// <summary>
	/// Message sent to notify View Models of Model changes.
	/// In response, View Model should update itself to reflect Model's state.
	/// Can also be used to notify View Model of background data update.
	/// </summary>
	/// <typeparam name="TModel"></typeparam>
	public abstract class ModelChangedMessage<TModel> : IMessage
		where TModel : class
	{
		/// <summary>
		/// Tells receivers what kind of change happened to Model.
		/// </summary>
		public ModelChangeType Change { get; }
		public TModel Model { get; }

		protected ModelChangedMessage(TModel model, ModelChangeType change)
		{
			Model = model;
			Change = change;
		}
	}
}
