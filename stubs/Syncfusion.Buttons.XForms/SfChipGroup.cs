// Stand-in for Syncfusion.Buttons.XForms (Syncfusion's chips): the members the UI (001) sets in XAML and
// calls. A chip keeps its look and raises Clicked when the host clicks it; the group keeps its chips and
// selection; nothing is drawn.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum SfChipsType
    {
        Choice
    }

    public enum SfChipsChoiceMode
    {
        Single
    }

    public class SfChip : View
    {
        public static readonly BindableProperty ShowSelectionIndicatorProperty =
            BindableProperty.Create(nameof(ShowSelectionIndicator), typeof(bool), typeof(SfChip), false);

        public static readonly BindableProperty SelectionIndicatorColorProperty =
            BindableProperty.Create(nameof(SelectionIndicatorColor), typeof(Color), typeof(SfChip), Color.Default);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfChip), default(Thickness));

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfChip), 0d);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfChip), Color.Default);

        public event EventHandler Clicked;

        public bool ShowSelectionIndicator
        {
            get => (bool)GetValue(ShowSelectionIndicatorProperty);
            set => SetValue(ShowSelectionIndicatorProperty, value);
        }

        public Color SelectionIndicatorColor
        {
            get => (Color)GetValue(SelectionIndicatorColorProperty);
            set => SetValue(SelectionIndicatorColorProperty, value);
        }

        public Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// In this stub, setting ItemsSource builds no chips, and SelectedItem changes only when code
    /// sets it. Syncfusion's group creates a chip for each item and selects one when it is tapped.
    /// </summary>
    public class SfChipGroup : View
    {
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Choice);

        public static readonly BindableProperty ChoiceModeProperty =
            BindableProperty.Create(nameof(ChoiceMode), typeof(SfChipsChoiceMode), typeof(SfChipGroup), SfChipsChoiceMode.Single);

        public static readonly BindableProperty ChipBorderWidthProperty =
            BindableProperty.Create(nameof(ChipBorderWidth), typeof(double), typeof(SfChipGroup), 0d);

        public static readonly BindableProperty SelectionIndicatorColorProperty =
            BindableProperty.Create(nameof(SelectionIndicatorColor), typeof(Color), typeof(SfChipGroup), Color.Default);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ChipLayoutProperty =
            BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup));

        public SfChipsType Type
        {
            get => (SfChipsType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public SfChipsChoiceMode ChoiceMode
        {
            get => (SfChipsChoiceMode)GetValue(ChoiceModeProperty);
            set => SetValue(ChoiceModeProperty, value);
        }

        public double ChipBorderWidth
        {
            get => (double)GetValue(ChipBorderWidthProperty);
            set => SetValue(ChipBorderWidthProperty, value);
        }

        public Color SelectionIndicatorColor
        {
            get => (Color)GetValue(SelectionIndicatorColorProperty);
            set => SetValue(SelectionIndicatorColorProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public Layout<View> ChipLayout
        {
            get => (Layout<View>)GetValue(ChipLayoutProperty);
            set => SetValue(ChipLayoutProperty, value);
        }
    }
}
