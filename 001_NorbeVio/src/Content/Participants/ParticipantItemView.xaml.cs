/*
 * Grid-based view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Participants
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParticipantItemView : Grid
	{
		public ParticipantItemView()
		{
			// Builds the children declared in the paired XAML.
			InitializeComponent();
		}
	}
}
