/*
 * Empty class holding only a public parameterless constructor, no members.
 */
namespace NorbeVio.Controls
{
    public class BaseLayoutMode
    {
        #region -- Constructors --

        public BaseLayoutMode()
        {

        }

        #endregion
    }
}
