/*
 * Builds the main menu grid, keeping only one of two menu views depending on the platform, and
 * refreshes the remaining menu each time the bound view model reports that the menu was presented.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Resource.Graphics;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MainMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuView : Grid, IAutoWireViewModel
    {
        public MainMenuView()
        {
            InitializeComponent();

            // On UWP, MenuViewSf is kept and MenuView is removed; on every other platform it is
            // the reverse.
            if(Device.RuntimePlatform == "UWP")
            {
                this.Children.Remove(MenuView);
            }
            else
            {
                this.Children.Remove(MenuViewSf);
            }

            this.BindingContextChanged += ListViewBase_BindingContextChanged;
        }

        private void ListViewBase_BindingContextChanged(object sender, EventArgs e)
        {
            if (this.BindingContext is MainMenuViewModel viewModel)
            {
                viewModel.MainMenuPresented += OnMainMenuPresented;
            }
        }

        private void OnMainMenuPresented(object sender, EventArgs e)
        {
            // MenuView is only still in the grid on non-UWP platforms, so the refresh is limited
            // to those.
            if(Device.RuntimePlatform != "UWP")
            {
                this.MenuView.Refresh();
            }
        }
    }
}
