/*
 * Runs a form view whose three lists (tasks, objects, locations) open one after another. Each
 * bound command opens one list's picker. Choosing a task opens the objects picker if it is
 * enabled, otherwise the locations picker. Choosing an object opens the locations picker.
 * Scrolling is held within the content's bounds, and editor focus is passed to the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Controls.Form;
using NorbeVio.Core.ViewModels;
using NorbeVio.Extensions;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Dictionary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DictionaryInfoView : ContentView
    {
        public ICommand OpenTasksCommand { get; }
        public ICommand OpenObjectsCommand { get; }
        public ICommand OpenLocationsCommand { get; }

        public DictionaryInfoView()
        {
            // The commands are assigned before InitializeComponent, so any binding resolved while
            // the XAML loads already finds them set.
            OpenTasksCommand = new CustomCommand(async () => await ExecuteOpenTasksCommand());
            OpenObjectsCommand = new CustomCommand(async () => await ExecuteOpenObjectsCommand());
            OpenLocationsCommand = new CustomCommand(async () => await ExecuteOpenLocationsCommand());

            InitializeComponent();

            FormLayout1.Scrolled += FormLayout1_Scrolled;
        }

        private void FormLayout1_Scrolled(object sender, ScrolledEventArgs e)
        {
            double minScrollY = 0;
            // The allowed scroll range is 0 to content height minus viewport height. For example,
            // content 1200 high in an 800 viewport gives a maximum of 400, so a ScrollY of 450
            // snaps back to 400 without animation. Content shorter than the viewport makes the
            // maximum 0.
            double maxScrollY = FormLayout1.ContentSize.Height - FormLayout1.Height;
            if (maxScrollY < 0)
            {
                maxScrollY = 0;
            }

            if (e.ScrollY < minScrollY)
            {
                FormLayout1.ScrollToAsync(0, 0, false);
                return;
            }

            if (e.ScrollY > maxScrollY)
            {
                FormLayout1.ScrollToAsync(0, maxScrollY, false);
            }
        }

        private Task ExecuteOpenLocationsCommand()
        {
            LocationList.OpenPicker();

            // The picker opens synchronously, so an already completed task is returned for the
            // command's async lambda to await.
            return Task.FromResult(false);
        }

        private Task ExecuteOpenObjectsCommand()
        {
            ObjectList.OpenPicker();

            return Task.FromResult(false);
        }

        private Task ExecuteOpenTasksCommand()
        {
            TaskList.OpenPicker();

            return Task.FromResult(false);
        }

        private void TaskList_OnSelectionChanged(object sender, EventArgs e)
        {
            // The selection is cleared first. Then the chain moves on to objects, and to locations
            // only when the object picker is disabled.
            TaskList.SelectedItem = null;

            if (ObjectPicker.IsEnabled)
            {
                // The returned task is already complete, so not awaiting it loses nothing.
                ExecuteOpenObjectsCommand();
                return;
            }

            if (LocationPicker.IsEnabled)
            {
                ExecuteOpenLocationsCommand();
            }
        }

        private void ObjectList_OnSelectionChanged(object sender, EventArgs e)
        {
            ObjectList.SelectedItem = null;

            if (LocationPicker.IsEnabled)
            {
                ExecuteOpenLocationsCommand();
            }
        }

        private void LocationList_OnSelectionChanged(object sender, EventArgs e)
        {
            LocationList.SelectedItem = null;
        }

        private void VisualElement_OnFocused(object sender, FocusEventArgs e)
        {
            // Focus is forwarded only when BindingContext is a DictionaryInfoViewModel; any other
            // context is ignored.
            DictionaryInfoViewModel viewModel = BindingContext as DictionaryInfoViewModel;
            if (viewModel != null)
            {
                viewModel.TextEditorFocused();
            }
        }
    }
}
