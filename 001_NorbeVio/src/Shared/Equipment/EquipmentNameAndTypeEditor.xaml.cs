/*
 * Code-behind for a reusable view that edits an equipment name and its category. It exposes four
 * bindable properties, so a parent page can bind in a category list, the picker's visibility and
 * two validatable values. The selected category and the name bind two-way by default, so edits
 * made in the view flow back to the bound source. The list and the visibility flow inward only.
 * Each CLR property just wraps GetValue/SetValue on its bindable property.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Validation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared.Equipment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentNameAndTypeEditor
	{
	    public static readonly BindableProperty CategoriesProperty = 
	        BindableProperty.Create(nameof(Categories), typeof(IEnumerable<CategoryModel>), typeof(EquipmentNameAndTypeEditor));

	    public static readonly BindableProperty SelectedCategoryProperty = 
	        BindableProperty.Create(nameof(SelectedCategory), typeof(Validatable<CategoryModel>), typeof(EquipmentNameAndTypeEditor), null, BindingMode.TwoWay);

	    /// <summary>
	    /// Defaults to false, so the picker stays hidden until a binding sets it.
	    /// </summary>
	    public static readonly BindableProperty CategoryPickerIsVisibleProperty =
	        BindableProperty.Create(nameof(CategoryPickerIsVisible), typeof(bool), typeof(EquipmentNameAndTypeEditor), false);

	    public static readonly BindableProperty EquipmentNameProperty =
	        BindableProperty.Create(nameof(EquipmentName), typeof(Validatable<string>), typeof(EquipmentNameAndTypeEditor), null, BindingMode.TwoWay);

		public EquipmentNameAndTypeEditor()
		{
			InitializeComponent();
		}

		public IEnumerable<CategoryModel> Categories
		{
		    // The stored value is cast to List, so whatever is assigned must be a List or null,
		    // not just any sequence.
		    get { return (List<CategoryModel>)GetValue(CategoriesProperty); }
		    set { SetValue(CategoriesProperty, value); }
		}

	    public Validatable<CategoryModel> SelectedCategory
	    {
	        get { return (Validatable<CategoryModel>)GetValue(SelectedCategoryProperty); }
	        set { SetValue(SelectedCategoryProperty, value); }
	    }

        public bool CategoryPickerIsVisible
        {
            get { return (bool)GetValue(CategoryPickerIsVisibleProperty); }
            set { SetValue(CategoryPickerIsVisibleProperty, value); }
        }

        public Validatable<string> EquipmentName
	    {
	        get { return (Validatable<string>)GetValue(EquipmentNameProperty); }
	        set { SetValue(EquipmentNameProperty, value); }
	    }
	}
}
