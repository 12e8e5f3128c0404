/*
 * Backs one row of the checklist-add list with a Grid template loaded from XAML and a view model
 * that wraps a ChecklistType record for binding. The view model reads its values from the wrapped
 * model and sends note messages and taps to the parent ChecklistAddViewModel.
 */
using FFImageLoading.Svg.Forms;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistAdd
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistAddItemTemplate : Grid
    {
        public ChecklistAddItemTemplate()
        {
            InitializeComponent();

        }
    }

    public class ChecklistAddItemTemplateViewModel : BaseListItemViewModel
    {
        private readonly ChecklistType _model;
        private readonly ChecklistAddViewModel _parent;
        private readonly List<string> _availableCategories;

        /// <summary>
        /// The parent must be non-null because its AvailableCategories is read here. The note
        /// command skips null or empty messages rather than passing them on.
        /// </summary>
        public ChecklistAddItemTemplateViewModel(ChecklistAddViewModel parent, ChecklistType model, IListItemMenuSupport menuSupport) : base(menuSupport)
        {
            _model = model;
            _parent = parent;
            _availableCategories = parent.AvailableCategories;
            NoteMessageCommand = new CustomCommand<string>(async (string message) =>
            {
                if(!string.IsNullOrEmpty(message))
                {
                   await parent.ShowNoteMessage(message);
                }
            });
            ItemTappedCommand = new CustomCommand(ProcessItemTappedAsync);
        }
        public CustomCommand<string> NoteMessageCommand { get; set; }

        public int Id
        {
            get { return _model.ChecklistTypeID; }
        }

        public string Name
        {
            get { return _model.Name; }
        }

        public string Message
        {
            get { return _model.Description; }
        }
        public string Category
        {
            get
            {
                // A category is shown only if it is non-empty and in the parent's list. An empty
                // category, or one missing from that list, yields the localized no-category text.
                if(!string.IsNullOrEmpty(_model.Category) && _availableCategories.Contains(_model.Category)) { 
                    return _model.Category;
                }

                return Resource.LocalizedStrings.SharedStrings.ChecklistAdd_NoCategory;
            }
        }
        
        public string RightIcon
        {
            get {
                // Without a description this returns null instead of the info graphic.
                if (!string.IsNullOrEmpty(_model.Description))
                {
                    return Resource.Graphics.ListItem.ListItemHCInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// Hands this row to the parent, which owns the tap handling.
        /// </summary>
        protected async Task ProcessItemTappedAsync()
        {
             await _parent.PublicProcessItemTappedAsync(this);  
        }
    }
}
