/*
 * Holds the commands a customer list search bar binds to. The scan and in-office search commands
 * are assigned by the owner, while the clear-search command is built here.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Customers
{
	public class CustomerListSearchBarViewModel : SearchBarViewModelBase
	{
		ICommand _scanCommand;
		public ICommand ScanCommand
		{
            get
			{
				return _scanCommand;
			}
			set
			{
				SetField(ref _scanCommand, value);
			}
		}

		ICommand _clearSearchCommand;
		public ICommand ClearSearchCommand
		{
			get
			{
                // Created on first access and cached. It empties SearchText and completes
                // synchronously, returning a finished task.
                return _clearSearchCommand ??= new CustomCommand(() =>
				{
					SearchText = string.Empty;
					return Task.CompletedTask;
				});
			}
		}


		ICommand _searchInTheOfficeCommand;
		public ICommand SearchInTheOfficeCommand
		{
			get
			{
				return _searchInTheOfficeCommand;
			}
			set
			{
				SetField(ref _searchInTheOfficeCommand, value);
			}
		}

	}
}
