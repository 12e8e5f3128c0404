/*
 * A grid view whose sort direction is a bindable property, set to ascending or descending by two
 * tap handlers.
 */
using System;
using NorbeVio.Bll.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.ItemPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortingPopupView : Grid
    {
        /// <summary>
        /// Starts at the enum's zero value; one-way mode means a binding without an explicit mode
        /// pushes source changes in but does not write taps back.
        /// </summary>
        public static readonly BindableProperty DirectionProperty =
            BindableProperty.Create(nameof(Direction), typeof(SortingOrder), typeof(SortingPopupView),
                default(SortingOrder), BindingMode.OneWay);

        public SortingPopupView()
        {
            InitializeComponent();
        }

        public SortingOrder Direction
        {
            get => (SortingOrder) GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        private void AscendingToggleTapped(object sender, EventArgs e)
        {
            // Setting the property goes through SetValue, so property-changed notification fires
            // for observers.
            Direction = SortingOrder.Ascending;
        }

        private void DescendingToggleTapped(object sender, EventArgs e)
        {
            Direction = SortingOrder.Descending;
        }
    }
}
