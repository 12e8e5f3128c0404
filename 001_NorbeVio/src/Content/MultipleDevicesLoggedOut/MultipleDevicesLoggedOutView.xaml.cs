using NorbeVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Core.ExtensionMethods;
using NorbeVio.Models;
using NorbeVio.ViewModel.Content;
using NorbeVio.SyncManager;
using NorbeVio.Common;
using NorbeVio.Content.Base.ImageViewer;
using NorbeVio.Models.Store;
using NorbeVio.Services;
using NorbeVio.Bll.Common;
using System.Runtime.CompilerServices;

namespace NorbeVio.Content.MultipleDevicesLoggedOut
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultipleDevicesLoggedOutView : StackLayout
	{
		/// <summary>
		/// Layout, texts and the OKCommand binding live in the XAML; the command resolves against
		/// whatever BindingContext the caller assigns, so OK does nothing until one is set.
		/// </summary>
		public MultipleDevicesLoggedOutView()
		{
			InitializeComponent();
		}
	}
}
