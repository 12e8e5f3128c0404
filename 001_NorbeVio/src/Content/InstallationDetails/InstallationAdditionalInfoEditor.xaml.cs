using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace NorbeVio.Content.InstallationDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Content\\InstallationDetails\\InstallationAdditionalInfoEditor.xaml")]
	public partial class InstallationAdditionalInfoEditor : AbsoluteLayout
	{
		/// <summary>
		/// This field is filled by InitializeComponent from the XAML element of the same name.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private AbsoluteLayout Layout;

		public InstallationAdditionalInfoEditor ()
		{
			// InitializeComponent builds the XAML layout and assigns the Layout field; calling
			// anything that uses Layout before this line finds it null.
			InitializeComponent ();
		}
	}
}
