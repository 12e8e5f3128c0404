/*
 * Wraps a model as a picker entry whose text comes from fixed strings or from selector functions
 * run on the model. ToString joins the value and description, and FinalText exposes that result
 * for binding.
 */
using NorbeVio.Core.Extensions;
using System;

namespace NorbeVio.Controls.Form
{
    public class PickerItemViewModel<TModel> where TModel : class
    {
        private readonly Func<TModel, string> _valueSelector;
        private readonly Func<TModel, string> _descriptionSelector;
        
        public string Value { get; set; }
        public string Description { get; set; }
        
        public TModel Model { get; set; }

        /// <summary>
        /// Recomputed on each read. Nothing here raises a change notification.
        /// </summary>
        public string FinalText => ToString();

        public PickerItemViewModel(TModel model, string value, string description)
        {
            Value = value;
            Description = description;
            Model = model;
        }
        /// <summary>
        /// Selectors run on every ToString call, so the text follows later changes to Model. A
        /// Value or Description set later takes precedence over them.
        /// </summary>
        public PickerItemViewModel(TModel model, Func<TModel, string> valueSelector, Func<TModel, string> descriptionSelector)
        {
            _valueSelector = valueSelector;
            _descriptionSelector = descriptionSelector;
            Model = model;
        }
        public override string ToString()
        {
            var value = Value ?? _valueSelector?.Invoke(Model);
            var description = Description ?? _descriptionSelector?.Invoke(Model);
            // With value "A1" and description "Apple" the result is "A1 - Apple". If either is
            // null or empty, the result is StringExtensions.CoalesceEmpty of the two, or "" when
            // that returns null.
            return string.IsNullOrEmpty(value) || string.IsNullOrEmpty(description) ? (StringExtensions.CoalesceEmpty(value, description) ?? "") : value + " - " + description;
        }
    }
}
