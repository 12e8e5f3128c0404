/*
 * Declares Resolve: an int discriminator, singular and plural formats, and values.
 */
namespace NorbeVio.Resource.LocalizedStrings
{
    public interface ILingvoNumericResolver
    {
        string Resolve(int discriminator, string singularFormat, string pluralFormat, params object[] values);
    }
}
