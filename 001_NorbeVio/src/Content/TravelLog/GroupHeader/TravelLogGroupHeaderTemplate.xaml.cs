/*
 * Builds a group header's label text by passing the bound Items object through a supplied
 * converter. Both bindable properties share one change callback, so setting either Items or
 * HeaderTextConverter reruns the conversion and stores the result in ItemsCountLabelText. That
 * setter raises a property-changed notification that bindings can observe. The order of assignment
 * does not matter, because nothing is computed until a converter is present.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Bll.Models;
using NorbeVio.Resource.Graphics;
using NorbeVio.Converters;
using NorbeVio.Bll;

namespace NorbeVio.Content.TravelLog.GroupHeader
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogGroupHeaderTemplate : StackLayout
    {
        public TravelLogGroupHeaderTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed as object so that any group value can be bound; the converter decides how to read
        /// it.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(object), typeof(TravelLogGroupHeaderTemplate), default(object), BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), OnListGroupHeaderTemplatePropertyChanged);
        public object Items
        {
            get
            {
                return GetValue(ItemsProperty);
            }
            set
            {
                SetValue(ItemsProperty, value);
            }
        }
        public static readonly BindableProperty HeaderTextConverterProperty = BindableProperty.Create(nameof(HeaderTextConverter), typeof(IValueConverter), typeof(TravelLogGroupHeaderTemplate), default(IValueConverter), BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), OnListGroupHeaderTemplatePropertyChanged);
        /// <summary>
        /// Used to set header text from the group's items
        /// </summary>
        public IValueConverter HeaderTextConverter
        {
            get
            {
                return (IValueConverter)GetValue(HeaderTextConverterProperty);
            }
            set
            {
                SetValue(HeaderTextConverterProperty, value);
            }
        }
        /// <summary>
        /// Callback shared by both bindable properties, so a change to either one recomputes the
        /// label text.
        /// </summary>
        private static void OnListGroupHeaderTemplatePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var myCustomControl = (TravelLogGroupHeaderTemplate)bindable;
            myCustomControl.RefreshItemsCount();
        }

        private string _itemsCountLabelText;
        /// <summary>
        /// Gets or sets the number of items in the ListViewGroup.
        /// </summary>
        public string ItemsCountLabelText
        {
            get
            {
                return _itemsCountLabelText;
            }

            set
            {
                _itemsCountLabelText = value;
                // The backing field is a plain field rather than a bindable property, so this
                // notification is what tells bindings that the text changed.
                OnPropertyChanged(nameof(ItemsCountLabelText));
            }
        }
        /// <summary>
        /// This method refreshes the count of items in the list.
        /// </summary>
        protected void RefreshItemsCount()
        {
            // Without a converter the text keeps its previous value, which is null until a
            // converter has run once.
            if (HeaderTextConverter != null)
            {
                // The converter receives Items as its value, with no target type or parameter,
                // under the current culture.
                ItemsCountLabelText =
                    HeaderTextConverter
                    .Convert(Items, null, null, System.Globalization.CultureInfo.CurrentCulture).ToString();
            }
        }
    }
}
