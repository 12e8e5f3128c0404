using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Content.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Content.OrderItems;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Content.OrderSketch;
using NorbeVio.Sync.Enums;
using NorbeVio.Content.OrderActivity;
using NorbeVio.Content.Sync;
using NorbeVio.Navigation;
using NorbeVio.Shared;
using NorbeVio.Content.Homepage;
using NorbeVio.Content.DailyActivityView;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Quote;
using NorbeVio.Content.TimeTracking;
using NorbeVio.Core.Infrastructure;
using NorbeVio.Content.CustomForm;
using Syncfusion.SfPicker.XForms;
using NorbeVio.Content.Signature;
using NorbeVio.Content.OrderLineDetails;
using NorbeVio.Content.OrderNotes;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Content.OrderInvoice;
using NorbeVio.Content.MaterialManagement;
using NorbeVio.Content.Report;
using NorbeVio.Content.Settings;
using NorbeVio.BarCodes;
using NorbeVio.Content.Manual.TagNumbers;
using NorbeVio.Content.ReturnMaterial;
using NorbeVio.Content.SetMaterialUsage;
using NorbeVio.Content.Device.PrinterSettings;
using NorbeVio.Bll.Events.Order;
using NorbeVio.Bll.Helpers.EventBusModel;
using NorbeVio.Content.InvoicePayment;
using NorbeVio.Bll.Enums.FilterSort;
using NorbeVio.Content;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;

namespace NorbeVio.Content.QuoteMenu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteMenuView : AbsoluteLayout
	{
		/// <summary>
		/// The view model is attached by ViewModelLocator.AutoWireViewModel in the XAML. The
		/// navigation bar, menu and hours-and-costs bar each bind to a property of it.
		/// </summary>
		public QuoteMenuView()
		{
			InitializeComponent();
		}
           
	}
}
