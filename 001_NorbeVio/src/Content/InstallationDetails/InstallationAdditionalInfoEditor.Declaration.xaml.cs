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

    public partial class InstallationAdditionalInfoEditor : AbsoluteLayout
    {
    }
}
