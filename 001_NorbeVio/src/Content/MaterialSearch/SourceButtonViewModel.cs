/*
 * Radio-button model tagged with a MaterialSearchSource value, which also holds the
 * material-search content view model tied to that button; its text and optional tag go straight to
 * the RadioButtonExModel base.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Controls;

namespace NorbeVio.Content.MaterialSearch
{
    public class SourceButtonViewModel : RadioButtonExModel<MaterialSearchSource>
    {
        #region Properties

        private IMaterialSearchContentViewModelBase _listContentVM;
        public IMaterialSearchContentViewModelBase ListContentVM
        {
            get { return _listContentVM; }
            // The literal name must match the property name, so renaming the property also means
            // updating this string.
            set { SetField(ref _listContentVM, value, "ListContentVM"); }
        }
        #endregion  // Properties

        #region Constructors
        public SourceButtonViewModel(string text) : base(text)
        {
        }

        public SourceButtonViewModel(string text, MaterialSearchSource tag) : base(text, tag)
        {
        }
        #endregion  // Constructors
    }
}
