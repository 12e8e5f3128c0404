/*
 * Toggle state with a tag object and an IsToggledChanged event.
 */
using System;

namespace NorbeVio.Controls
{
    public interface IRadioItemModel
    {
        bool IsToggled { get; set; }
        object Tag { get; set; }
        event EventHandler IsToggledChanged;
    }
}
