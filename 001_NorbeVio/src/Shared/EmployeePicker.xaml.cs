/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using NorbeVio.Resource;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeePicker
    {
        public EmployeePicker()
        {
            InitializeComponent();
        }
    }
}
