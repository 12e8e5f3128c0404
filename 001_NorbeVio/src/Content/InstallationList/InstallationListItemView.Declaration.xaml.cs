using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList
{
    public partial class InstallationListItemView : Grid
    {
    }
}
