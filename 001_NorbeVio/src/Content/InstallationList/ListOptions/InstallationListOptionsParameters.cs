using System;

namespace NorbeVio.Content.InstallationList.ListOptions
{
    /// <summary>
    /// Class used to pass parameters to InstallationListOptionsViewModel
    /// </summary>
    public class InstallationListOptionsParameters
    {
        /// <summary>
        /// Screen id used to stay on the same page while accessing the settings screen
        /// </summary>
        public string ParentScreenId { get; }

        /// <summary>
        /// Action to be executed when listview is updated
        /// </summary>
        public Action OnSaveAction { get; }

        /// <summary>
        /// Initializes <see cref="InstallationListOptionsParameters"/>
        /// </summary>
        /// <param name="parentScreenId">Screen id used to stay on the same page while accessing the settings screen</param>
        /// <param name="onSaveAction">Action to be executed when listview is saved</param>
        public InstallationListOptionsParameters(string parentScreenId, Action onSaveAction)
        {
            // Both values are stored as given with no null check, so an empty screen id or a null
            // action passes through here unchanged.
            ParentScreenId = parentScreenId;
            // Whoever invokes this after a save must allow for null, since the constructor never
            // rejects it.
            OnSaveAction = onSaveAction;
        }
    }
}
