/*
 * A scrollable form container that places children declared in XAML into an inner StackLayout,
 * whose spacing follows this view's Spacing property (default 2.0).
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    [ContentProperty("Children")]
    public class FormLayout : ScrollView
    {
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(CustomButton), 2.0, defaultBindingMode: BindingMode.TwoWay);

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public StackLayout StackLayout { get; }

        public FormLayout()
        {
            StackLayout = new StackLayout { Spacing = Spacing };
            // The initializer only copies Spacing once, at construction; this binding keeps later
            // changes to Spacing in sync.
            StackLayout.SetBinding(StackLayout.SpacingProperty, new Binding(nameof(Spacing), source: this));
            Content = StackLayout;
        }

        public IList<View> Children => StackLayout.Children;
    }
}
