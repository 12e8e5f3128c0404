/*
 * Grid-based view whose layout comes from XAML compiled at build time.
 */
namespace NorbeVio.Content.Events
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventItemView : Grid
	{
		public EventItemView()
		{
			// Creates the child elements declared in the XAML markup.
			InitializeComponent();
		}
	}
}
