/*
 * Code-behind for an AbsoluteLayout whose XAML markup is compiled at build time.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace NorbeVio.Content.InstallationDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InstallationAdditionalInfoEditor : AbsoluteLayout
	{
		public InstallationAdditionalInfoEditor ()
		{
			// Builds the layout's children from that compiled XAML.
			InitializeComponent ();
		}
	}
}
