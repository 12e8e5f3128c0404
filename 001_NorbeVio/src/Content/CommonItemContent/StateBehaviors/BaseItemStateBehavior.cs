/*
 * Common base for the per-item checkbox behaviors: each one holds the item model it reads and
 * writes, plus a callback through which it reports an update response together with that model.
 * Subclasses decide how the checkbox is shown and how a tap changes it.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public abstract class BaseItemStateBehavior
    {
        /// <summary>
        /// Behaviors that check the returned bool treat false as "abort this state change".
        /// </summary>
        protected Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> Callback;
        protected CommonItemContentItemModel Model { get; }

        public BaseItemStateBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback)
        {
            Model = model;
            Callback = callback;
        }

        public abstract CheckboxState GetCurrentCheckboxState();

        /// <summary>
        /// Changes the state command.
        /// </summary>
        public abstract Task ChangeState();
    }
}
