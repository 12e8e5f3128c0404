/*
 * Wraps a DataTemplate with a default flag and an associated Type.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Controls.XLabRepeaterView
{
    public interface IDataTemplateWrapper
    {
        bool IsDefault { get; set; }
        DataTemplate WrappedTemplate { get; set; }
        Type Type { get; }
    }
}
