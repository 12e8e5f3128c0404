/*
 * An observable collection of template wrappers that raises change notifications as wrappers are
 * added or removed.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace NorbeVio.Controls.XLabRepeaterView
{
    public class DataTemplateCollection : ObservableCollection<IDataTemplateWrapper>
    {
    }
}
