/*
 * Supplies a HawkCredentials value through one parameterless method.
 */
namespace NorbeVio.Dal.Service.Hawk
{
    public interface IHawkCredentialsProvider
    {
        HawkCredentials GetCredentials();
    }
}
