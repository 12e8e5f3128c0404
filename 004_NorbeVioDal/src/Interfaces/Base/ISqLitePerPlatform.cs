/*
 * Declares one method that returns the database file path as a string.
 */
namespace NorbeVio.Dal.Interfaces.Base
{
    public interface ISqLitePerPlatform
    {
        string GetDbFilePath();
    }
}
