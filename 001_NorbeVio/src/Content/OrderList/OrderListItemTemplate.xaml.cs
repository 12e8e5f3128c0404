/*
 * Code-behind for a Grid-based order list item that exposes a ShowContextMenu flag, backed by a
 * bindable property so bindings can set it.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListItemTemplate : Grid
    {
        /// <summary>
        /// Stored through ShowContextMenuProperty rather than a field, so XAML bindings and styles
        /// can set it.
        /// </summary>
        public bool ShowContextMenu
        {
            get { return (bool)GetValue(ShowContextMenuProperty); }
            set { SetValue(ShowContextMenuProperty, value); }
        }

        public OrderListItemTemplate()
        {
            // Builds the views declared in the paired XAML; named elements exist only after this
            // runs.
            InitializeComponent();
        }
    }
}
