/*
 * Grid-based navigation bar that pads its title view equally on both sides by the largest side
 * width it has been given, so the title stays centred.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : Grid
    {
        private double _maxSideWidth;

        public double MaxSideWidth
        {
            get => _maxSideWidth;
            set
            {
                // The width only grows: setting 40 then 30 keeps 40.
                if (value > _maxSideWidth)
                {
                    _maxSideWidth = value;
                    TitleView.Margin = new Thickness(_maxSideWidth, 0);
                }
            }
        }

        public NavigationBar()
        {
            InitializeComponent();
        }
    }
}
