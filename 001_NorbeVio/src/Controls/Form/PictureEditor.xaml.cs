/*
 * Holds a command, two flags and a thumbnail image as one-way Xamarin.Forms bindable properties on
 * a Grid, so a page can bind them from a view model; each CLR property only reads or writes its
 * backing bindable property.
 */
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PictureEditor : Grid {
        /// <summary>
        /// The registered name "PictureCommand" must match the CLR property below for XAML bindings
        /// to resolve it; the default is null.
        /// </summary>
        public static readonly BindableProperty PictureCommandProperty =
            BindableProperty.Create ("PictureCommand", typeof (CustomCommand), typeof (PictureEditor), null, BindingMode.OneWay);

        public CustomCommand PictureCommand {
            get { return (CustomCommand) GetValue (PictureCommandProperty); }
            set { SetValue (PictureCommandProperty, value); }
        }

        /// <summary>
        /// Both boolean flags default to false until a binding or setter supplies a value.
        /// </summary>
        public static readonly BindableProperty IsPictureOnlyOnServerProperty =
            BindableProperty.Create ("IsPictureOnlyOnServer", typeof (bool), typeof (PictureEditor), false, BindingMode.OneWay);

        public bool IsPictureOnlyOnServer {
            get { return (bool) GetValue (IsPictureOnlyOnServerProperty); }
            set { SetValue (IsPictureOnlyOnServerProperty, value); }
        }

        public static readonly BindableProperty HasPictureProperty =
            BindableProperty.Create ("HasPicture", typeof (bool), typeof (PictureEditor), false, BindingMode.OneWay);

        public bool HasPicture {
            get { return (bool) GetValue (HasPictureProperty); }
            set { SetValue (HasPictureProperty, value); }
        }

        public static readonly BindableProperty ThumbnailProperty =
            BindableProperty.Create ("Thumbnail", typeof (ImageSource), typeof (PictureEditor), null, BindingMode.OneWay);

        public ImageSource Thumbnail {
            get { return (ImageSource) GetValue (ThumbnailProperty); }
            set { SetValue (ThumbnailProperty, value); }
        }

        /// <summary>
        /// InitializeComponent loads the compiled XAML layout for this Grid.
        /// </summary>
        public PictureEditor () {
            InitializeComponent ();
        }
    }
}
