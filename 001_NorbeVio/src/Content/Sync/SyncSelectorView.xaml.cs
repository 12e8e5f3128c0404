/*
 * Code-behind for a compiled XAML view whose constructor builds its elements and whose
 * selection-changed handler moves input focus to the Password element.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncSelectorView : ContentView
    {
        public SyncSelectorView()
        {
            InitializeComponent();
        }

        private void UserSelector_OnSelectionChanged(object sender, EventArgs e)
        {
            Password.Focus();
        }
    }
}
