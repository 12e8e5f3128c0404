/*
 * Placeholder screen for a menu entry. After base initialization it copies the menu item's large
 * text and icon from the navigation context and shows that text as the navigation bar title.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Extensions;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.NotImplemented
{
    public class NotImplementedViewModel : NavigationContentViewModel<MenuItemViewModel>
    {
        private string _pageName;
        private string _icon;

        public string PageName
        {
            get { return _pageName; }
            set { SetField(ref _pageName, value); }
        }

        public string Icon
        {
            get { return _icon; }
            set { SetField(ref _icon, value); }
        }

        public NotImplementedViewModel(MenuController menuController) : base(menuController)
        {
        }

        protected override async Task OnInitializeAsync()
        {
            // Awaited first so the values below are applied after the base setup completes.
            await base.OnInitializeAsync();

            PageName = Context.LargeText;
            Icon = Context.Icon;
            NavigationBarVM.Title = PageName;
        }
    }
}
