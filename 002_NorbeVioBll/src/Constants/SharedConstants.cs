/*
 * Shared constants; both ids hold -1, so they compare equal as plain ints.
 */
namespace NorbeVio.Bll.Constants
{
    public static class SharedConstants
    {
        public const int DepartmentStoreId = -1;

        public const int ArticlePackageSupplier = -1;

        public const string EncryptSyncPasswordCodeKey = "NorbeVioSyncKey";
    }
}
