/*
 * Keeps delegates rather than strings, so HeaderText and NavigateBackButtonText call them on every
 * read and reflect whatever the delegates return at that moment.
 */
namespace NorbeVio.Bll.Models
{
    public class MenuHeaderInfo
    {
        private readonly GetStringDelegate _navigateBackButtonText;
        private readonly GetStringDelegate _headerText;

        public MenuHeaderInfo(string headerText) : this(() => headerText) { }
        /// <summary>
        /// Without a back-button delegate, the back-button text is always empty.
        /// </summary>
        public MenuHeaderInfo(GetStringDelegate headerTextDelegate) : this(headerTextDelegate, () => "")
        { }
        public MenuHeaderInfo(GetStringDelegate headerTextDelegate, GetStringDelegate navigateBackButtonTextDelegate)
        {
            _headerText = headerTextDelegate;
            _navigateBackButtonText = navigateBackButtonTextDelegate;
        }
        public string HeaderText => _headerText();
        public string NavigateBackButtonText => _navigateBackButtonText();
    }
}
