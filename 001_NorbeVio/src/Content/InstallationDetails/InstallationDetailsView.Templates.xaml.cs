/*
 * Builds in code the Xamarin.Forms data templates for the installation details view: a greyed,
 * labelled row for a service and repair item, a horizontal pair of history and service-task
 * buttons, and a comment list. Each template's factory runs per displayed item and creates fresh
 * controls, whose bindings resolve against that item's binding context rather than the view.
 * Styles and colors come through GetResource, which checks the view's own resource dictionary
 * first and falls back to the application's.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.InstallationDetails
{
    public partial class InstallationDetailsView : AbsoluteLayout
    {
        private DataTemplate CreateServiceAndRepairItemTemplate()
        {
            // The factory runs for each rendered item, so every item gets its own label instance.
            return new DataTemplate(() =>
            {
                var label = new CustomLabel();
                label.SetBinding(CustomLabel.TitleProperty, new Binding("ServiceAndRepairText"));
                label.SetBinding(CustomLabel.TextProperty, new Binding("Name"));
                label.SetValue(CustomLabel.IconSourceProperty, Graphics.Forms.Contract);
                // The resource is looked up each time the factory runs; the cast throws if the key
                // holds something other than a Color.
                label.BackgroundColor = (Color)GetResource("DisabledGrayBackgroundColor");
                return label;
            });
        }

        private DataTemplate CreateEquipmentActionsTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var historyButton = new CustomButton
                {
                    Margin = new Thickness(8, 8, 4, 8),
                    HorizontalOptions = LayoutOptions.Center
                };
                historyButton.SetBinding(CustomButton.CommandProperty, new Binding("HistoryMenuCommand"));
                historyButton.SetValue(CustomButton.ImageProperty, Graphics.Forms.HistoryScrollWhite);
                historyButton.Style = (Style)GetResource("BaseButton");
                historyButton.SetValue(CustomButton.TextProperty, SharedStrings.EquipmentHistory_HistoryTitle);
                layout.Children.Add(historyButton);

                var serviceTasksButton = new CustomButton
                {
                    Margin = new Thickness(4, 8, 0, 8),
                    HorizontalOptions = LayoutOptions.Center
                };
                serviceTasksButton.SetBinding(CustomButton.CommandProperty, new Binding("ShowServiceTasksCommand"));
                serviceTasksButton.SetValue(CustomButton.ImageProperty, Graphics.Forms.ClipboardChecksWhite);
                // Only this button has its visibility bound, so the history button is shown for
                // every item.
                serviceTasksButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowServiceTasksVisible"));
                serviceTasksButton.Style = (Style)GetResource("BaseButton");
                serviceTasksButton.SetValue(CustomButton.TextProperty, SharedStrings.Service_Tasks);
                layout.Children.Add(serviceTasksButton);

                return layout;
            });
        }

        private DataTemplate CreateCommentsTemplate()
        {
            return new DataTemplate(() => new EquipmentCommentListView());
        }

        private object GetResource(string key)
        {
            // Resources can be null when the view defines no local dictionary, and a local entry
            // overrides an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // A key found in neither dictionary makes this indexer throw instead of returning
            // null.
            return Application.Current.Resources[key];
        }
    }
}
