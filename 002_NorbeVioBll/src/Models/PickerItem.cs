/*
 * Pairs an arbitrary key object with display text. The debugger shows it as the key and text
 * joined by a dash.
 */
using System.Diagnostics;

namespace NorbeVio.Bll.Models
{
    [DebuggerDisplay("{Key} - {Text}")]
    public class PickerItem
    {
        public PickerItem(object key, string name)
        {
            Text = name;
            Key = key;
        }


        public string Text { get; set; }

        public object Key { get; set; }
    }
}
