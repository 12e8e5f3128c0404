namespace NorbeVio.Content.InstallationDetails
{
    using NorbeVio.Bll.Constants;
    using NorbeVio.Converters;
    using NorbeVio.Extensions;
    using NorbeVio.Resource.LocalizedStrings;
    using NorbeVio.Resource.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using NorbeVio.Dal.Enums;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationAdditionalInfoEditor : AbsoluteLayout
    {
        #region === CONSTRUCTORS =======================================================

        /// <summary>
        /// The panel holds no logic of its own; field visibility and enablement depend on the
        /// binding context supplied by the host.
        /// </summary>
        public InstallationAdditionalInfoEditor()
        {
            // Must run first, since the XAML references converters that are only available after
            // it loads.
            InitializeComponent();
        }

        #endregion
    }
}
