namespace NorbeVio.Bll.Enums
{
    public static class EnumerationFormatHelper
    {
        /// <summary>
        /// Why a checklist has no customer signature (SluttReg.Kundesignaturnonereason).
        /// </summary>
        public enum KundeSigNoneReason
        {
            None = 0,
            SendLater = 1
        }
    }
}
