/*
 * Holds a name list and company-selector flag set once by the constructor, plus a selected user
 * and success flag that callers set later.
 */
using System.Collections.Generic;
using NorbeVio.Sync.BufferObjects;

namespace NorbeVio.Content.Sync
{
    public class SyncSelectorContext
    {
        public List<string> NameList { get; private set; }
        public bool IsCompanySelector { get; private set; }
        public HandymanUser SelectedName { get; set; }
        public bool IsSuccess
        {
            get;
            set;
        }

        public SyncSelectorContext(List<string> nameList, bool isCompanySelector)
        {
            // Keeps the caller's list itself, not a copy.
            NameList = nameList;
            IsCompanySelector = isCompanySelector;
        }
    }
}
