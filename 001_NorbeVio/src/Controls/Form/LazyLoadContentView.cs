/*
 * Defers building its content until the view is first active. When IsActive turns true, or the
 * template is set while the view is active, the template is instantiated once and shown.
 * Deactivating only hides the view, so the created content and its state are kept for the next
 * activation.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    [ContentProperty(nameof(ContentTemplate))]
    public class LazyLoadContentView : ContentView
    {
        private DataTemplate _contentTemplate;

        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(LazyLoadContentView), false, BindingMode.TwoWay, null, IsActivePropertyChanged);

        /// <summary>
        /// Runs on every change of IsActive, including changes that arrive through bindings.
        /// </summary>
        private static void IsActivePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((LazyLoadContentView)bindable).ActivateDeactivate();
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return _contentTemplate; }
            set
            {
                // Setting the template while the view is active builds content at once, but a new
                // template does not replace content that already exists.
                _contentTemplate = value;
                ActivateDeactivate();
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check; it fires after
        /// every activate or deactivate, even when nothing changed, such as on each ContentTemplate
        /// assignment.
        /// </summary>
        public event Action<bool> IsActiveChanged = (a) => { };

        public T FindByName<T>(string name)
        {
            // Before the first activation there is no content yet, so this returns default (null
            // for reference types).
            if (Content != null)
            {
                return Content.FindByName<T>(name);
            }
            else
            {
                return default;
            }
        }

        private void ActivateDeactivate()
        {
            if (IsActive)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
            IsActiveChanged(IsActive);
        }

        private void Activate()
        {
            // Content is created only once; later activations reuse it.
            if (Content == null && ContentTemplate != null)
            {
                var content = (View)ContentTemplate.CreateContent();
                Content = content;
            }
            IsVisible = true;
        }

        private void Deactivate()
        {
            IsVisible = false;
        }
    }
}
