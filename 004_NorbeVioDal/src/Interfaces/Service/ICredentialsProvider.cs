/*
 * Supplies the login token, user, password and customer id, with the id as a long.
 */
namespace NorbeVio.Dal.Interfaces.Service
{
    public interface ICredentialsProvider
    {
        string GetLoginToken();

        string GetUser();

        string GetPassword();

        long GetCustomerId();
    }
}
