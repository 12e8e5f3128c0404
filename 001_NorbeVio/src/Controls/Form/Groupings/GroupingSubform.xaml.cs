/*
 * Defines a XAML-compiled grouping view and a parameter object that carries its bound model, a
 * fresh result, an optional result callback and an enabled flag.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Controls.Form.Groupings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupingSubform : ContentView
    {
		public GroupingSubform ()
		{
			// Loads the XAML layout; named elements are only usable after this call.
			InitializeComponent ();
		}
	}

	public class GroupingSubformParams
	{
		public GroupingsEditorPropertyModel BindableModel { get; }

		public GroupingsResult Result { get; }
		public Action<GroupingsResult> ResultCallback { get; set; }

		public bool IsEnabled { get; set; }

		public GroupingSubformParams(GroupingsEditorPropertyModel bindableModel, bool isEnabled = true)
		{
			// Result is get-only, so this one instance lasts as long as the params object.
			Result = new GroupingsResult();

			BindableModel = bindableModel;
			// Defaults to true when the caller omits it.
			IsEnabled = isEnabled;
		}
	}
}
