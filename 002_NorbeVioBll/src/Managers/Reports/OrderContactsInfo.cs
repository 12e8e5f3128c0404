/*
 * Holds an order-contacts XML entry together with four independent ShowContact flags for role,
 * telephone, mobile and email. All five values are set once in the constructor and stay read-only.
 */
using NorbeVio.Core.Helpers.Xml;

namespace NorbeVio.Bll.Managers.Reports
{
    public class OrderContactsInfo
    {
        public XmlEntry OrderContactsEntry { get; }
        public bool ShowContactRole { get; }
        public bool ShowContactTelephone { get; }
        public bool ShowContactMobile { get; }
        public bool ShowContactEmail { get; }

        /// <summary>
        /// Arguments map one-to-one onto the properties in the same order, so swapping two bool
        /// arguments at a call site still compiles.
        /// </summary>
        public OrderContactsInfo(
            XmlEntry orderContactsEntry,
            bool showContactRole,
            bool showContactTelephone,
            bool showContactMobile,
            bool showContactEmail)
        {
            OrderContactsEntry = orderContactsEntry;
            ShowContactRole = showContactRole;
            ShowContactTelephone = showContactTelephone;
            ShowContactMobile = showContactMobile;
            ShowContactEmail = showContactEmail;
        }
    }
}
