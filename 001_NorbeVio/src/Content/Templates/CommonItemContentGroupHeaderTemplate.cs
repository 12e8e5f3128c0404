/*
 * Watches the items of a list group header so the header's item count stays current. Whenever the
 * Items property is set, the template subscribes to PropertyChanged on every item that supports
 * it. When a CommmonItemContentItemViewModel reports a StateType change, RefreshItemsCount is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;

using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.Graphics;

using static NorbeVio.Resource.Graphics.Controls;
using NorbeVio.Content.CommonItemContent;

namespace NorbeVio.Content.Templates
{
    public class CommonItemContentGroupHeaderTemplate : ListGroupHeaderTemplate
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsProperty.PropertyName)
            {
                // A null or non-enumerable Items value is skipped, so nothing is subscribed.
                if (Items is IEnumerable items)
                    foreach (var o in items)
                    {
                        if (o is INotifyPropertyChanged npc)
                        {
                            npc.PropertyChanged += ItemPropertyChanged;
                        }
                    }
            }
        }

        void ItemPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Other item types are subscribed too but are ignored here, so their changes never
            // trigger a recount.
            if (sender is CommonItemContent.CommmonItemContentItemViewModel)
            {
                if (propertyChangedEventArgs.PropertyName == nameof(CommonItemContent.CommmonItemContentItemViewModel.StateType))
                {
                    RefreshItemsCount();
                }
            }
        }
    }
}
