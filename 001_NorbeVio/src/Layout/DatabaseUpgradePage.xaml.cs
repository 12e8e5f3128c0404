using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Layout
{
    /// <summary>
    /// Shown instead of the app while the database is upgraded; the upgrade starts as soon as the
    /// page gets its view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatabaseUpgradePage : ContentPage
    {
        private bool _upgradeStarted;

        public DatabaseUpgradePage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (!_upgradeStarted && BindingContext is DatabaseUpgradeViewModel viewModel)
            {
                _upgradeStarted = true;
                viewModel.DoDatabaseUpgrade();
            }
        }
    }
}
