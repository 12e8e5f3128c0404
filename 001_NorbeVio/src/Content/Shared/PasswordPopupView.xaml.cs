/*
 * Prompts for a password in a popup. The view model takes its title and starting password from a
 * PasswordParameters context. OK closes the popup and then passes the entered text to the
 * context's PasswordEntered callback, while Cancel only closes it.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasswordPopupView : Grid
	{
		public PasswordPopupView()
		{
			InitializeComponent();
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Focus is requested only once layout gives the grid a positive size.
			if (width > 0 && height > 0)
			{
				this.Password.Focus();
			}
		}
	}

	public class PasswordPopupViewModel : ContentViewModel<PasswordParameters>
	{
		public string Password { get; set; }

		public System.Windows.Input.ICommand CancelCommand
		{
			get
			{
				return new CustomCommand(this.OnCancel);
			}
		}
		public System.Windows.Input.ICommand OkCommand
		{
			get
			{
				return new CustomCommand(this.OnOk);
			}
		}

		protected override Task OnInitializeAsync()
		{
			base.Title = base.Context.Title;
			this.Password = base.Context.Password;

			return Task.FromResult(false);
		}

		protected virtual async Task OnOk()
		{
			// The popup is closed before the callback runs, so PasswordEntered runs with the popup
			// already gone.
			await this.Dialog.ClosePopupAsync();
			await base.Context.PasswordEntered(this.Password);
		}

		private async Task OnCancel()
		{
			await this.Dialog.ClosePopupAsync();
		}
	}
}
