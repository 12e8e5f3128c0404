/*
 * Options for showing one popup: placement, sizing, anchor, content and flags; Animate and
 * IsCancellable default to true.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
	public class PopupViewSettings
	{
		public PopupPosition PopupPosition { get; set; }
		public IPopupSizeProvider WidthProvider { get; set; }
		public IPopupSizeProvider HeightProvider { get; set; }
		public VisualElement Anchor { get; set; }
		public View ActualPopupView { get; set; }
		public bool IsModal { get; set; }
		public bool Animate { get; set; } = true;
		/// <summary>
		/// False: the back button leaves the popup open.
		/// </summary>
		public bool IsCancellable { get; set; } = true;

		public TaskCompletionSource<bool> PopupClosedTaskCompletionSource { get; }

		public PopupViewSettings()
		{
			// Created per instance, so each popup has its own Task to await; it finishes only when
			// code holding this source sets a result.
			PopupClosedTaskCompletionSource = new TaskCompletionSource<bool>();
		}
	}
}
