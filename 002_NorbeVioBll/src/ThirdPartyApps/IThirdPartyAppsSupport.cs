/*
 * Declares two read-only boolean flags, one for each named third-party app.
 */
namespace NorbeVio.Bll.ThirdPartyApps
{
    public interface IThirdPartyAppsSupport
    {
        bool MasterLinkInstalled { get; }

        bool EuroLinkInstalled { get; }
    }
}
