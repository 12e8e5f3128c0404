/*
 * Describes one menu entry: its id, icon, texts, indicator counts, enabled state, optional parent
 * and nested items. Every constructor chains to the parameterless one, so items start enabled.
 */
using NorbeVio.Bll.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Models
{
    public class MenuItemInfo
    {
        public MenuItemInfo(MenuItemModelId id, string icon, string largeText) : this()
        {
            Id = id;
            // Icon is a delegate; this constructor wraps a fixed string, but the field can be
            // replaced with one that computes the icon.
            Icon = () => icon;
            LargeText = largeText;
        }
        public MenuItemInfo(MenuItemModelId id, string icon, string largeText, MenuItemModelId? parentId) : this(id, icon, largeText)
        { ParentId = parentId; }
        public MenuItemInfo()
        {
            IsEnabled = true;
        }

        public MenuItemModelId Id { get; }
        public bool HasIndicators { get; set; }
        public string SmallText;
        public string AdditionalIndicationText;
        public int? RedIndicatorValue;
        public int? GreenIndicatorValue;
        public int? GrayIndicatorValue;
        public string LargeText;

        public Func<string> Icon;
        public List<MenuItemInfo> NestedItems { get; set; }
        public bool IsEnabled { get; set; }

        public MenuItemModelId? ParentId;

        /// <summary>
        /// The clone keeps only Id, the icon value at the moment of cloning (a computed icon
        /// becomes fixed), LargeText and SmallText. Indicators, HasIndicators,
        /// AdditionalIndicationText and ParentId reset to defaults, and IsEnabled resets to true.
        /// Nested items are cloned recursively only when requested; otherwise the clone has none.
        /// </summary>
        public MenuItemInfo Clone(bool cloneNestedItems = false)
        {
            var newItem = new MenuItemInfo(Id, Icon(), LargeText);
            newItem.SmallText = SmallText;

            if (cloneNestedItems && NestedItems != null)
            {
                newItem.NestedItems = new List<MenuItemInfo>(NestedItems.Select(i => i.Clone(true)));
            }

            return newItem;
        }
    }
}
