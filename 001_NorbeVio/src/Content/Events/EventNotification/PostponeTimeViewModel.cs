/*
 * Holds one postpone choice for the notification popup: Id is its position in the option list and
 * the value stored as the last used preference, Label is the shown text, and Value is the span
 * added to the current time.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Content.Events.EventNotification
{
    public class PostponeTimeViewModel
    {
        #region Bindable Properties

        public static BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(PostponeTimeViewModel), string.Empty, propertyChanged: null);
        public static BindableProperty IdProperty = BindableProperty.Create(nameof(Id), typeof(int), typeof(PostponeTimeViewModel), default(int), propertyChanged: null);

        #endregion

        public string Label { get; set; }

        public int Id { get; set; }

        public TimeSpan Value { get; }

        public PostponeTimeViewModel(int id, string label, TimeSpan value)
        {
            Id = id;
            Label = label;
            Value = value;
        }
    }
}
