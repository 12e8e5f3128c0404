/*
 * Verification outcomes that XmlSerializer writes as "-1" and "1". Zero has no name.
 */
namespace NorbeVio.Dal.Enums
{
    public enum VerificationResult
    {
        [System.Xml.Serialization.XmlEnum("-1")]
        Failure = -1,

        [System.Xml.Serialization.XmlEnum("1")]
        Success = 1,
    }
}
