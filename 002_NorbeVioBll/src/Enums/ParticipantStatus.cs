/*
 * Participant states from -1 to 5. The members with XmlEnum are written to XML as their number
 * text, for example "-1" for NotParticipant.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Enums
{
    public enum ParticipantStatus
    {
        [XmlEnum("-1")]
        NotParticipant = -1,
        
        [XmlEnum("0")]
        NotSyncronized,
        
        [XmlEnum("1")]
        ReceivedNoRegistrationYet,
        
        [XmlEnum("2")]
        Finished,
        
        [XmlEnum("3")]
        ActiveRegistrationsMade,
        
        [XmlEnum("4")]
        OrderRejected,
        /// <summary>
        /// This member has no XmlEnum attribute, so XmlSerializer writes it by its member name, not
        /// as "5".
        /// </summary>
        Mainparticipant = 5
    }
}
