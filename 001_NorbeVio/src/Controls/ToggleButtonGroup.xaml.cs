/*
 * A repeater of toggle buttons that behaves as a single-choice group. Its own click command marks
 * the clicked item toggled and clears every other item in ItemsSource, then forwards that item's
 * OnClickCommandParameter to ItemSelectedCommand. The command is assigned before
 * InitializeComponent and is re-exposed through a getter-only property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToggleButtonGroup : RepeaterView<ToggleButtonViewModel>
    {

        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create("ItemSelectedCommand",
            typeof(ICommand), typeof(CustomButton));

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }



        public ToggleButtonGroup()
        {
            base.ItemClickCommand = new CustomCommand<ToggleButtonViewModel>(ItemClick);
            InitializeComponent();
        }


        public new ICommand ItemClickCommand => base.ItemClickCommand;


        private Task ItemClick(ToggleButtonViewModel clickedButton)
        {
            clickedButton.IsToggled = true;
            // ItemsSource must hold ToggleButtonViewModel items or the cast throws; Except uses
            // default equality, so only the clicked instance is skipped.
            foreach (var button in ((IEnumerable<ToggleButtonViewModel>)ItemsSource).Except(new[] { clickedButton }))
            {
                button.IsToggled = false;
            }
            // Nothing is sent when no command is bound.
            ItemSelectedCommand?.Execute(clickedButton.OnClickCommandParameter);
            return Task.CompletedTask;
        }
    }
}
