namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Values of the rule for registering new orders (Settings.RegelNyeOrdre).
    /// </summary>
    public static class RegisterNewOrderRuleEnum
    {
        public const int Free = 0;
        public const int AddressOnly = 1;
        public const int AddressAndDevice = 2;
    }
}
