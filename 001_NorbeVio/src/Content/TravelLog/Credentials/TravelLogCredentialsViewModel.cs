/*
 * Lets the user enter and confirm travel-log credentials: a customer id, user id and password.
 * Initialization fills the fields from shared preferences, and a stored customer id of 0 is shown
 * as an empty field. Confirming checks the values through the travel log manager and saves them to
 * preferences only on success. It then navigates as the navigation data directs, and failures go
 * to the shared exception handler.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.TravelLog.Credentials
{
	public class TravelLogCredentialsViewModel : NavigationContentViewModel<TravelLogCredentialsViewModel.NavigationData>
	{
		private readonly ITravelLogManager _travelLogManager;
		private readonly ISharedPreferences _sharedPreferences;

		private string _userId;
		private string _password;

		public Validatable<string> CustomerId { get; }

		public string UserId { get => _userId; set => SetField(ref _userId, value); }

		public string Password { get => _password; set => SetField(ref _password, value); }

		public ICommand BackCommand { get; }

		public ICommand ConfirmCommand { get; }

		public TravelLogCredentialsViewModel(MenuController menuController, ITravelLogManager travelLogManager, ISharedPreferences sharedPreferences) : base(menuController)
		{
			// Context may be null here; the confirm handler reads it only through null-conditional
			// checks, so a missing context ends in plain back navigation.
			AllowNullContext = true;
			_travelLogManager = travelLogManager;
			_sharedPreferences = sharedPreferences;

			// The customer id is kept as text so that input which does not parse as a long can be
			// flagged by the validation rule.
			CustomerId = new Validatable<string>().AddRule(new StringIsParsableToLongRule());

			BackCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

			ConfirmCommand = new CustomCommand(async () => await ExecuteConfirmCommandAsync());
		}

		protected override Task OnInitializeAsync()
		{
			CustomerId.Value = _sharedPreferences.TravelLogCustomerId == 0 ? string.Empty : _sharedPreferences.TravelLogCustomerId.ToString();
			UserId = _sharedPreferences.TravelLogUser;
			Password = _sharedPreferences.TravelLogPassword;

			return Task.FromResult(false);
		}

		private async Task ExecuteConfirmCommandAsync()
		{
			IsBusy = true;

			long customerId;

			// Empty or invalid input is sent as 0, the same value that initialization shows as an
			// empty field; for example "abc" is checked as customer 0.
			if (string.IsNullOrEmpty(CustomerId.Value) || CustomerId.HasErrors)
			{
				customerId = 0;
			}
			else
			{
				// The parse result is ignored, and a failed parse leaves customerId at 0.
				long.TryParse(CustomerId.Value, out customerId);
			}

			var status = await _travelLogManager.CheckCredentialsAsync(_userId, _password, customerId);

			IsBusy = false;

			if (status.Success)
			{
				_sharedPreferences.TravelLogUser = _userId;
				_sharedPreferences.TravelLogPassword = _password;
				_sharedPreferences.TravelLogCustomerId = customerId;

				// An order id takes precedence over the root flag; each factory sets only one of
				// them.
				if (Context?.OrderId != null)
				{
					await Navigation.NavigateInPlaceAsync<TravelLogMainViewModel, TravelLogMainViewModel.NavigationData>(new TravelLogMainViewModel.NavigationData(Context.OrderId));
				}
				else if (Context?.TravelLogAsRoot == true)
				{
					await Navigation.NavigateToRootAsync<TravelLogMainViewModel, TravelLogMainViewModel.NavigationData>(new TravelLogMainViewModel.NavigationData(null));
				}
				else
				{
					await Navigation.NavigateBackAsync();
				}
			}
			else
			{
				await HandleExceptionAsync(status.SourceException);
			}
		}

		public class NavigationData
		{
			public static NavigationData ForTravelLogAsRoot()
			{
				return new NavigationData(travelLogAsRoot: true);
			}

			/// <summary>
			/// A null orderId makes the confirm path fall back to navigating back.
			/// </summary>
			public static NavigationData ForTravelLogByOrderId(int? orderId)
			{
				return new NavigationData(orderId: orderId);
			}

			public bool TravelLogAsRoot { get; }

			public int? OrderId { get; }

			private NavigationData(bool travelLogAsRoot = false, int? orderId = null)
			{
				TravelLogAsRoot = travelLogAsRoot;
				OrderId = orderId;
			}
		}
	}
}
