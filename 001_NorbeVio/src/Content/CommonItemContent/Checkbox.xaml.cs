/*
 * A checkbox-style view whose icon is chosen by the bindable IconType value. When IconType
 * changes, OnIconTypeChanged hands the new value to FillIcon. FillIcon maps it to one of four SVG
 * data strings from ListItem and converts that string into an image source for the Icon element.
 * TapCommand is only exposed as a bindable property for binding; nothing in this class invokes it.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls;
using NorbeVio.Converters;
using NorbeVio.Resource.Graphics;
using System;

namespace NorbeVio.Content.CommonItemContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkbox : AbsoluteLayout
    {
        /// <summary>
        /// Static, so every Checkbox instance reuses one converter rather than building its own.
        /// </summary>
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();
        /// <summary>
        /// The default -1 matches no icon case. Because the change callback runs only when the
        /// value actually changes, a fresh checkbox leaves Icon as set in XAML instead of throwing.
        /// </summary>
        public static readonly BindableProperty IconTypeProperty =
            BindableProperty.Create("IconType", typeof(int), typeof(Checkbox),
                -1, BindingMode.OneWay, propertyChanged: OnIconTypeChanged);
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create("TapCommand", typeof(System.Windows.Input.ICommand), typeof(Checkbox),
                default(System.Windows.Input.ICommand), BindingMode.OneWay);

        public int IconType
        {
            get
            {
                return (int)GetValue(IconTypeProperty);
            }

            set
            {
                SetValue(IconTypeProperty, value);
            }
        }

        public System.Windows.Input.ICommand TapCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(TapCommandProperty);
            }

            set
            {
                SetValue(TapCommandProperty, value);
            }
        }

        public Checkbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property is registered on Checkbox, so the cast always finds a Checkbox here.
        /// </summary>
        private static void OnIconTypeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as Checkbox).FillIcon((int)newvalue);
        }

        private void FillIcon(int state)
        {
            string iconData;

            switch (state)
            {
                case (int)CheckboxIconType.NoCheck:
                    iconData = ListItem.CheckboxNo;
                    break;
                case (int)CheckboxIconType.NonMandatory:
                    iconData = ListItem.CheckboxNonMandatory;
                    break;
                case (int)CheckboxIconType.Checked:
                    iconData = ListItem.CheckboxChecked;
                    break;
                case (int)CheckboxIconType.NotDone:
                    iconData = ListItem.CheckboxNotDone;
                    break;
                default:
                    // Any value outside the four cases throws, for example setting IconType back
                    // to -1 after a valid value.
                    throw new Exception($"No icon for the type {state} registered");
            }

            // The converter parses the SVG data string into an ImageSource assigned straight to
            // the Icon element.
            Icon.Source = (ImageSource)SvgConverter.ConvertFromInvariantString(iconData);
        }
    }
}
