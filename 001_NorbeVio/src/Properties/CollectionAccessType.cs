using System;

namespace NorbeVio.Properties
{
    /// <summary>
    /// Determines how the collection or a property is being accessed in the containing method.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>No action</summary>
        None = 0,

        /// <summary>The method gets the member's value (but does not modify its content)</summary>
        Read = 1,

        /// <summary>The method modifies the members content (e.g. Add, Remove, Clear etc.)</summary>
        ModifyExistingContent = 2,

        /// <summary>The method destroys the content</summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
