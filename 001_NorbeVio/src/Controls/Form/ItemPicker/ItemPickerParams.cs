/*
 * Carries the configuration for an item picker: property names for display, details and icon, a
 * label, field descriptors, single or multiple selection, the item source and count, selected
 * items, close and cancel callbacks and an optional prefilter. The read-only values come from the
 * constructor. PickerName, ItemIconProperty, the callbacks, Prefilter and SelectedItem can be set
 * afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorbeVio.Controls.Form.ItemPicker
{
	public class ItemPickerParams
	{
		public string PickerName { get; set; }
		public string ItemDisplayProperty { get; }
		public string ItemDetailsProperty { get; }
		public string ItemIconProperty { get; set; }
		public string Label { get; }

		/// <summary>
		/// Newtonsoft.Json leaves this out when serializing, and leaves out ItemsSource too.
		/// </summary>
		[JsonIgnore]
		public IList<FieldDescriptor> FieldDescriptors { get; }
		public bool IsMultiSelect { get; }
		public int ItemsCount { get; }

		[JsonIgnore]
		public object ItemsSource { get; }
		public ObservableCollection<object> SelectedItems { get; }

		public Action ClosePickerCallback { get; set; }
		public Action SelectionCanceledCallback { get; set; }

		public ItemPickerParamsExtension Prefilter { get; set; }

		private object _selectedItem;
		private readonly Action<object> _selectedItemCallback;

		/// <summary>
		/// Every set invokes the constructor's callback, when one was given, even if the value is
		/// unchanged. The constructor stores the initial item directly, so the callback does not
		/// fire for it.
		/// </summary>
		public object SelectedItem
		{
			get => _selectedItem;
			set
			{
				_selectedItem = value;
				_selectedItemCallback?.Invoke(value);
			}
		}

		public ItemPickerParams(string itemDisplayProperty, string itemDetailsProperty, string label, IList<FieldDescriptor> fieldDescriptors, bool isMultiSelect,
			int itemsCount, object itemsSource, ObservableCollection<object> selectedItems, object selectedItem, Action<object> selectedItemCallback, ItemPickerParamsExtension prefilter = null)
		{
			ItemDisplayProperty = itemDisplayProperty;
			ItemDetailsProperty = itemDetailsProperty;
			Label = label;
			FieldDescriptors = fieldDescriptors;
			IsMultiSelect = isMultiSelect;
			ItemsCount = itemsCount;
			ItemsSource = itemsSource;
			SelectedItems = selectedItems;
			Prefilter = prefilter;
			_selectedItem = selectedItem;
			_selectedItemCallback = selectedItemCallback;
		}
	}
}
