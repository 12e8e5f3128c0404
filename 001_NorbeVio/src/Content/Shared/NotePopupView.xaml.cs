/*
 * Shows a text note in a scrolling popup. The view model copies the string context it was
 * initialized with into NoteMessage, which is set through SetField.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotePopupView : ScrollView
	{
		public NotePopupView()
		{
			InitializeComponent();
		}
	}

	public class NotePopupViewModel : ContentViewModel<string>
	{
		string _noteMessage;
		public string NoteMessage
		{
			get
			{
				return _noteMessage;
			}
			set
			{
				SetField(ref _noteMessage, value);
			}
		}

		protected override Task OnInitializeAsync()
		{
			this.NoteMessage = base.Context;

			// No asynchronous work happens here, so an already completed task is returned; its
			// false result carries no meaning.
			return Task.FromResult(false);
		}
	}
}
