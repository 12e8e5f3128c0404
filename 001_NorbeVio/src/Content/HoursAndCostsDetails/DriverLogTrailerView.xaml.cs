/*
 * Grid view whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DriverLogTrailerView : Grid
  {
    public DriverLogTrailerView()
    {
      // Creates the XAML-declared children; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
