/*
 * Connects the map view to a BaseMapViewModel. Each time the binding context changes, the view
 * creates a BindingsWaitAllEventSync that ties the view model's SelectLocation event to opening
 * LocationPicker, with the picker's ItemsSource property named as the binding to track.
 */
namespace NorbeVio.Content.Map
{
	using System.IO.Compression;
	using System.Runtime.CompilerServices;
	using NorbeVio.Behaviors;
	using NorbeVio.Controls;
	using NorbeVio.Controls.Form;
	using NorbeVio.Core;
	using NorbeVio.Resource;
	using NorbeVio.Resource.Graphics;
	using NorbeVio.Resource.LocalizedStrings;
	using NorbeVio.Shared;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using global::Xamarin.Forms.GoogleMaps;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseMapView : AbsoluteLayout
	{
		/// <summary>
		/// Null until a BaseMapViewModel is bound, and kept so it can be unsubscribed on the next
		/// context change.
		/// </summary>
		private BindingsWaitAllEventSync _bindingSync;

		public BaseMapView()
		{
			this.InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Releases the earlier sync before a new one is built, so the old view model's event
			// is not left attached.
			if (_bindingSync != null)
			{
				_bindingSync.Unsubscribe();
			}

			object bindingContext = this.BindingContext;
			BaseMapViewModel viewModel = bindingContext as BaseMapViewModel;
			if (viewModel != null)
			{
				// The add and remove lambdas let the sync attach its trigger to SelectLocation.
				_bindingSync = new BindingsWaitAllEventSync(LocationPicker,
					new[] { nameof(ListItemPicker.ItemsSource) },
					trigger => viewModel.SelectLocation += trigger,
					trigger => viewModel.SelectLocation -= trigger,
					() => { LocationPicker.OpenPicker(); }
				);
			}
		}
	}
}
