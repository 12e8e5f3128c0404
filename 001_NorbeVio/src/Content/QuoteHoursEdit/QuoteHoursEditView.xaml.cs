/*
 * Code-behind for a XAML view, compiled at build time; the constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteHoursEdit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuoteHoursEditView
	{
	    public QuoteHoursEditView()
	    {
	        InitializeComponent();
	    }
	}
}
