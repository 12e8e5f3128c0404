/*
 * Empty abstract base, constructible only through subclasses.
 */
namespace NorbeVio.Core.ViewModels
{
    public abstract class UrlParseResult
    {
        protected UrlParseResult()
        {
        }
    }
}
