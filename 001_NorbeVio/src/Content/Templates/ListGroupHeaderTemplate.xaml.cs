/*
 * A group-header layout whose label shows text made by passing the bound Items object through a
 * bindable value converter, and whose label is recomputed whenever either property changes.
 */
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListGroupHeaderTemplate : StackLayout
	{
		public ListGroupHeaderTemplate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both bindable properties share one change callback, so they may be set in any order and
		/// the label updates after each.
		/// </summary>
		public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(object),
			typeof(ListGroupHeaderTemplate), default(object), BindingMode.OneWay,
			propertyChanged: OnListGroupHeaderTemplatePropertyChanged);

		public object Items
		{
			get { return GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}


		public static readonly BindableProperty HeaderTextConverterProperty = BindableProperty.Create("HeaderTextConverter", typeof(IValueConverter),
			typeof(ListGroupHeaderTemplate), default(IValueConverter), BindingMode.OneWay,
			propertyChanged: OnListGroupHeaderTemplatePropertyChanged);

		public IValueConverter HeaderTextConverter
		{
			get { return (IValueConverter)GetValue(HeaderTextConverterProperty); }
			set { SetValue(HeaderTextConverterProperty, value); }
		}


		private static void OnListGroupHeaderTemplatePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			(bindable as ListGroupHeaderTemplate).RefreshItemsCount();
		}

		/// <summary>
		/// Does nothing until both Items and HeaderTextConverter are set, so the label keeps its
		/// previous text; the converter gets no target type or parameter, only the current culture.
		/// </summary>
		protected void RefreshItemsCount()
		{
			if (HeaderTextConverter != null && Items != null)
			{
				ItemsCountLabel.Text = HeaderTextConverter.Convert(Items, null, null, CultureInfo.CurrentCulture).ToString();
			}
		}
	}
}
