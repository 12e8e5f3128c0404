/*
 * Rebuilds its children from ItemsSource and ItemTemplate whenever either is replaced or an
 * observable source raises CollectionChanged. Each item gets a fresh view bound to that item, and
 * a tap or click on it goes to ItemClickCommand. UpdateChildren and CreateChildView are virtual,
 * so subclasses such as RadioGroup hook into each rebuild.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using NorbeVio.Controls.XLabRepeaterView;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Stack layout showing one view per item of ItemsSource, made from ItemTemplate (a view or a
    /// view cell, or a template selector). It follows changes of an observable source. A tap on an
    /// item runs ItemClickCommand with the item.
    /// </summary>
    public class RepeaterView<T> : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView<T>), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView<T>)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView<T>), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView<T>)bindable).UpdateChildren());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// The setter is protected, so subclasses supply the command; while it is unset, taps do
        /// nothing.
        /// </summary>
        public ICommand ItemClickCommand { get; protected set; }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Unsubscribing from the old collection stops its later changes from rebuilding this
            // view.
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnCollectionChanged;
            UpdateChildren();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChildren();
        }

        protected virtual void UpdateChildren()
        {
            // Every change, even a single added item, discards all child views and creates new
            // ones.
            Children.Clear();
            // If either one is missing, the layout stays empty.
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
                Children.Add(CreateChildView(item));
        }

        protected virtual View CreateChildView(object item)
        {
            // A template selector picks a template per item, so items from one source can look
            // different.
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            // A ViewCell template is unwrapped to its View; any other content throws.
            var view = content as View ?? (content as ViewCell)?.View;
            if (view == null)
                throw new InvalidVisualObjectException(content?.GetType() ?? typeof(object), nameof(CreateChildView));

            view.BindingContext = item;
            // A CustomButton reports taps through its Clicked event, and any other view gets a tap
            // recognizer; both capture this item.
            if (view is CustomButton button)
                button.Clicked += (sender, args) => OnItemClicked(item);
            else
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemClicked(item)) });
            return view;
        }

        private void OnItemClicked(object item)
        {
            // The command runs only when one is set and it accepts the item.
            if (ItemClickCommand?.CanExecute(item) == true)
                ItemClickCommand.Execute(item);
        }
    }

    /// <summary>
    /// Non-generic form whose items are plain objects.
    /// </summary>
    public class RepeaterView : RepeaterView<object>
    {
    }
}
