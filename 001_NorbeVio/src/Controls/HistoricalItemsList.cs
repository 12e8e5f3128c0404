/*
 * A list control that extends SortableListView with one bindable string, MeasuringUnits, whose
 * accessors read and write the value through the bindable property system so XAML bindings can set
 * it.
 */
namespace NorbeVio.Controls
{
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricalItemsList : SortableListView
    {
        
        /// <summary>
        /// Defaults to null and binds one way, so a bound source updates the control but changes
        /// made on the control are not pushed back.
        /// </summary>
        public static readonly BindableProperty MeasuringUnitsProperty = BindableProperty.Create("MeasuringUnits", typeof(string), typeof(HistoricalItemsList), default(string), BindingMode.OneWay, null, null, null, null);
        
        public HistoricalItemsList()
        {
            // Loads the compiled XAML layout for this control.
            this.InitializeComponent();
        }
        
        public string MeasuringUnits
        {
            get
            {
                return ((string)(this.GetValue(HistoricalItemsList.MeasuringUnitsProperty)));
            }
            set
            {
                this.SetValue(HistoricalItemsList.MeasuringUnitsProperty, value);
            }
        }
    }
}
