/*
 * Pairs a DataTemplate with the item type T, which is exposed through Type, plus an IsDefault
 * flag. ContentProperty lets a template written as the element's XAML content fill
 * WrappedTemplate.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Controls.XLabRepeaterView
{
    [ContentProperty("WrappedTemplate")]
    public class DataTemplateWrapper<T> : BindableObject, IDataTemplateWrapper
    {
        public static readonly BindableProperty WrappedTemplateProperty =
           BindableProperty.Create("WrappedTemplate", typeof(DataTemplate), typeof(DataTemplateWrapper<T>), null);

        public static readonly BindableProperty IsDefaultProperty =
            BindableProperty.Create("IsDefault", typeof(bool), typeof(DataTemplateWrapper<T>), false);

        public bool IsDefault
        {
            get { return (bool)GetValue(IsDefaultProperty); }
            set { SetValue(IsDefaultProperty, value); }
        }

        public DataTemplate WrappedTemplate
        {
            get { return (DataTemplate)GetValue(WrappedTemplateProperty); }
            set { SetValue(WrappedTemplateProperty, value); }
        }

        /// <summary>
        /// Reports the generic argument T, not the runtime type of any item.
        /// </summary>
        public Type Type => typeof(T);
    }
}
