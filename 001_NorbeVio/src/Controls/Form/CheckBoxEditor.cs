/*
 * A Grid-based editor that exposes a label, an optional icon and a checked flag as bindable
 * properties for XAML binding. HasIconSource is computed from IconSource, so the IconSource change
 * callback raises a notification under that name to keep bindings on it current.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CheckBoxEditor : Grid
  {
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof (Label), typeof (string), typeof (CheckBoxEditor), (object) null);
    /// <summary>
    /// HasIconSource has no bindable property of its own, so this callback is what makes bindings
    /// to it refresh.
    /// </summary>
    public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof (IconSource), typeof (string), typeof (CheckBoxEditor), (object) null, propertyChanged: new BindableProperty.BindingPropertyChangedDelegate(CheckBoxEditor.IconSourceChanged));
    /// <summary>
    /// Defaults to false and binds two-way unless a binding says otherwise, so toggles write back
    /// to the source.
    /// </summary>
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof (IsChecked), typeof (bool), typeof (CheckBoxEditor), (object) false, BindingMode.TwoWay);

    public string Label
    {
      get
      {
        return (string) this.GetValue(CheckBoxEditor.LabelProperty);
      }
      set
      {
        this.SetValue(CheckBoxEditor.LabelProperty, (object) value);
      }
    }

    private static void IconSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
      ((CheckBoxEditor) bindable).OnPropertyChanged("HasIconSource");
    }

    public string IconSource
    {
      get
      {
        return (string) this.GetValue(CheckBoxEditor.IconSourceProperty);
      }
      set
      {
        this.SetValue(CheckBoxEditor.IconSourceProperty, (object) value);
      }
    }

    public bool HasIconSource
    {
      get
      {
        // An empty string still counts as an icon; only null gives false.
        return this.IconSource != null;
      }
    }

    public bool IsChecked
    {
      get
      {
        return (bool) this.GetValue(CheckBoxEditor.IsCheckedProperty);
      }
      set
      {
        this.SetValue(CheckBoxEditor.IsCheckedProperty, (object) value);
      }
    }

    public CheckBoxEditor()
    {
      this.InitializeComponent();
    }
  }
}
