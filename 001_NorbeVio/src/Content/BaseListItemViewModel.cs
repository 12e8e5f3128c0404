/*
 * Base class for list item view models. The constructor stores the injected menu support and wires
 * three commands. The context menu command hands this item and the tapped element to that menu
 * support. The tap and icon tap commands call overridable hooks that do nothing unless a subclass
 * overrides them.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content
{
    public abstract class BaseListItemViewModel : ViewModelBase
    {
        public CustomCommand<VisualElement> ContextMenuCommand { get; set; }

        public CustomCommand ItemTappedCommand { get; set; }

        public CustomCommand ItemIconTappedCommand { get; set; }

        protected IListItemMenuSupport MenuSupport { get; }

        protected BaseListItemViewModel(IListItemMenuSupport menuSupport)
        {
            MenuSupport = menuSupport;

            ContextMenuCommand = new CustomCommand<VisualElement>(async (VisualElement anchor) =>
            {
                await MenuSupport.ShowListItemContextMenu(this, anchor);
            });

            ItemTappedCommand = new CustomCommand(async () => await ProcessTappedAsync());

            ItemIconTappedCommand = new CustomCommand(async () => await ProcessIconTappedAsync());
        }

        /// <summary>
        /// Subclasses override this to react to a tap. The base returns an already completed task,
        /// so tapping does nothing.
        /// </summary>
        protected virtual Task ProcessTappedAsync()
        {
            return Task.FromResult(false);
        }

        protected virtual Task ProcessIconTappedAsync()
        {
            return Task.FromResult(false);
        }
    }
}
