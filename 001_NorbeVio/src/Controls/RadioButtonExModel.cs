/*
 * Carries a typed tag on a radio option. Unlike its base model, it starts visible and enabled.
 */
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls
{
    public class RadioButtonExModel<T>:RadioButtonModel
    {
       public T Tag { get; set; }
       
        public RadioButtonExModel(string text) : base(text)
        {
          Visible = true;
          IsEnabled = true;

          // Replaces the command the base constructor built. The second delegate makes CanExecute
          // follow IsEnabled, so a disabled option cannot be checked through it.
          CheckIt = new CustomCommand(() =>
          {
             Checked = true;
             return Task.CompletedTask;
          }, () => IsEnabled);
       }

        public RadioButtonExModel(string text, T tag) : this(text)
        {
            Tag = tag;
        }

    }
}
