/*
 * Code-behind for a Xamarin.Forms AbsoluteLayout whose content is declared in XAML and compiled
 * ahead of time; the class adds no behaviour beyond loading that markup.
 */
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Content.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Sync.Enums;
using NorbeVio.Content.Sync;
using NorbeVio.Shared;
using NorbeVio.Content.OrderList;
using Syncfusion.SfPicker.XForms;
using NorbeVio.Content.Signature;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Core.ViewModels;
using NorbeVio.Content;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;

namespace NorbeVio.Content.QuoteMenu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteMenuView : AbsoluteLayout
	{
		public QuoteMenuView()
		{
			// Builds the child elements declared in the paired XAML; the layout stays empty
			// without this call.
			InitializeComponent();
		}
           
	}
}
