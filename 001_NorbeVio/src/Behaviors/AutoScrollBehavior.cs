/*
 * Behavior for an SfListView that calls UpdateSelectionVisibility on the list when its selected
 * item or items source changes, and on UWP once the list has loaded. Both handlers are hooked on
 * attach and unhooked on detach, so a removed behavior no longer reacts to the list.
 */
using NorbeVio.Behaviors.Base;
using NorbeVio.Controls.Common;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace NorbeVio.Behaviors
{

    public class AutoScrollBehavior : BindableBehavior<SfListView>
    {

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);

            var listView = (SfListView) bindable;
            listView.Loaded += OnLoaded;
            listView.PropertyChanged += OnPropertyChanged;
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);

            var listView = (SfListView)bindable;
            listView.Loaded -= OnLoaded;
            listView.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Because && binds tighter than ||, a SelectedItem change triggers the call on every
            // platform, while an ItemsSource change triggers it only off UWP; UWP instead gets its
            // call from OnLoaded.
            if (e.PropertyName == SfListView.SelectedItemProperty.PropertyName || e.PropertyName == SfListView.ItemsSourceProperty.PropertyName && Device.RuntimePlatform != Device.UWP)
            {
                ((SfListView)sender).UpdateSelectionVisibility();
            }
        }

        private void OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                ((SfListView)sender).UpdateSelectionVisibility();
            }
        }
    }

}
