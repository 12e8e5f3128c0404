/*
 * Pairs a compiled-XAML search bar with its view model: the control hands its SearchBox entry to
 * the base class as the text input, while the view model offers a scan command assigned from
 * outside and a clear command that empties SearchText.
 */
using System.Threading.Tasks;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskListSearchBar : ListSearchBarBase
    {
        public TaskListSearchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SearchBox is the entry named in the XAML markup.
        /// </summary>
        protected override Controls.Form.SearchEntryBox SearchTextControl => SearchBox;
    }

    public class TaskListSearchBarViewModel : SearchBarViewModelBase
    {
        #region Fields

        private System.Windows.Input.ICommand _scanCommand;
        private System.Windows.Input.ICommand _clearSearchCommand;

        #endregion Fields
        #region Property

        public System.Windows.Input.ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }

        /// <summary>
        /// Built on first read and then reused, so every binding gets the same instance.
        /// </summary>
        public System.Windows.Input.ICommand ClearSearchCommand => _clearSearchCommand ??
                                                                   (_clearSearchCommand = new CustomCommand(ClearSearch));

        #endregion Property
        #region Private functions

        /// <summary>
        /// Finishes at once and returns a completed Task only to fit the task-returning delegate
        /// CustomCommand is built from.
        /// </summary>
        private Task ClearSearch()
        {
            SearchText = string.Empty;

            return Task.CompletedTask;
        }

        #endregion Private functions
    }
}
