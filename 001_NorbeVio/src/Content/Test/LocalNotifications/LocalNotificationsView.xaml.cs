/*
 * Code-behind for a StackLayout whose layout comes from XAML compiled at build time; the
 * constructor only loads that markup.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Core.Composition;
using NorbeVio.Resource.Graphics;
using NorbeVio.Controls.Form;

using Template = System.Tuple<System.Type, string, string>;

namespace NorbeVio.Content.Test.LocalNotifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalNotificationsView : StackLayout
    {
        public LocalNotificationsView()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
