namespace NorbeVio.Content.MaterialDetails
{
    public static class Supplier
    {
        /// <summary>
        /// Values of a supplier's settings (Grossist.Innstillinger).
        /// </summary>
        public enum EnumSupplierSettings
        {
            None = 0,
            PriceListUsage = 1
        }
    }
}
