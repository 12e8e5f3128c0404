/*
 * Provides a bindable picker entry with a numeric Id, text, an optional value and icon, and
 * indicator settings. Only IndicatorColor is assigned through the base class's SetField.
 * PickerItemModelComparer compares entries by Id.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Bll.Models
{
    public class PickerItemModel : ViewModelBase
    {
        /// <summary>
        /// Chains to the (id, text) constructor, so a default entry has Id 0 and empty Text rather
        /// than null.
        /// </summary>
        public PickerItemModel() : this(0, string.Empty)
        {
        }

        public PickerItemModel(string text) : this(0, text)
        {
        }

        /// <summary>
        /// The initializer runs for every constructor, so each entry starts deletable unless a
        /// caller sets this to false.
        /// </summary>
        public bool IsDeleteable { get; set; } = true;

        public PickerItemModel(long id, string text)
        {
            Id = id;
            Text = text;
        }

        public PickerItemModel(long id, string text, object value, string icon)
        {
            Id = id;
            Text = text;
            Value = value;
            Icon = icon;
        }

        public PickerItemModel(long id, string text, string icon)
        {
            Id = id;
            Text = text;
            Icon = icon;
        }

        public PickerItemModel(long id, string text, object value)
        {
            Id = id;
            Text = text;
            Value = value;
        }

        public long Id { get; set; }

        public string Text { get; set; }

        public string Icon { get; set; }

        public System.Windows.Input.ICommand IndicatorClickCommand { get; set; }

        private Color _indicatorColor;

        public Color IndicatorColor
        {
            get => _indicatorColor;
            // IndicatorColor is the only property routed through SetField. The other properties
            // are plain auto-properties and change without going through it.
            set => SetField(ref _indicatorColor, value);
        }

        public bool IndicatorVisible { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            // Returns an empty string instead of null when Text is unset.
            return Text ?? string.Empty;
        }
        

    }

    public class PickerItemModelComparer : IEqualityComparer<PickerItemModel>
    {
        /// <summary>
        /// Entries match by Id alone; Text, Value and Icon are ignored. Two nulls, or the same
        /// instance, are equal, and a null never equals a non-null entry.
        /// </summary>
        public bool Equals(PickerItemModel x, PickerItemModel y)
        {
            if (ReferenceEquals(x, y))
                return true;
            return x != null && y != null && x.Id.Equals(y.Id);
        }

        /// <summary>
        /// Mixes Text into the hash, so Text must not be null or this throws. Example: Id 5 with
        /// "A" and Id 5 with "B" are Equal, but their hashes usually differ, so hash-based
        /// operations such as Distinct normally keep both. Id 5 with "A" twice collapses to one
        /// entry.
        /// </summary>
        public int GetHashCode(PickerItemModel obj)
        {
            // This will override hashcode of Id, just to make sure that we will return 
            // distinct list regardless if the objects in the list are equal

            return obj.Id.GetHashCode() ^ obj.Text.GetHashCode();
        }
    }
}
