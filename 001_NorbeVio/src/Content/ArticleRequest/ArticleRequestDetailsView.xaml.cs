/*
 * StackLayout code-behind whose content is defined in XAML compiled at build time.
 */
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ArticleRequest
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleRequestDetailsView : StackLayout
	{
		public ArticleRequestDetailsView()
		{
			// Builds the XAML-declared children, which exist only after this call.
			InitializeComponent();
		}
	}
}
