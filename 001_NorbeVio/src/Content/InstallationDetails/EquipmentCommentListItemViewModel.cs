/*
 * Wraps one equipment comment record as a list row, turning its employee name, creation date and
 * message into highlighted text for the current search. The constructor stores the record and
 * settings, then calls UpdateFields. UpdateFields can be called again with new search text to
 * rebuild both strings. IsOwnComment and IsInternal are read live from the record and settings,
 * and Key exposes the comment's id to list code that matches rows by key.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Models;
using NorbeVio.Shared;
using System.Collections.Generic;

namespace NorbeVio.Content.InstallationDetails
{
    public class EquipmentCommentListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        public bool IsInternal => _equipmentComment.IsInternal;
        /// <summary>
        /// Settings are fetched on every read, so this compares against whatever IdAns the settings
        /// hold at that moment.
        /// </summary>
        public bool IsOwnComment => _equipmentComment.FR_Ansatte == _settingsManager.GetSettings().IdAns;

        private readonly VEquipmentCommentList _equipmentComment;
        private readonly ISettingsManager _settingsManager;

        private HighlightingString _commentTitle;
        public HighlightingString CommentTitle
        {
            get => _commentTitle;
            private set => SetField(ref _commentTitle, value);
        }
        private HighlightingString _commentMessage;
        public HighlightingString CommentMessage
        {
            get => _commentMessage;
            private set => SetField(ref _commentMessage, value);
        }

        public EquipmentCommentListItemViewModel(IListItemMenuSupport menuSupport, VEquipmentCommentList equipmentComment, ISettingsManager settingsManager, string searchText) : base(menuSupport)
        {
            _equipmentComment = equipmentComment;
            _settingsManager = settingsManager;
            // Must follow the field assignments, because UpdateFields reads _equipmentComment.
            UpdateFields(searchText);
        }

        public void UpdateFields(string searchText)
        {
            // A missing creation date becomes default(DateTime) through GetValueOrDefault instead
            // of throwing.
            CommentTitle = new HighlightingString($"{_equipmentComment.EmployeeName} - {DateHelper.GetDateStringWithOptionalYear(_equipmentComment.CreationDateConverted.GetValueOrDefault(), true, true, false)}", searchText, true);
            CommentMessage = new HighlightingString(_equipmentComment.CommentMessage, searchText, true);
        }

        public int Key => _equipmentComment.ID_EquipmentComment;
    }
}
