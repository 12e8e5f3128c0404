namespace NorbeVio.Resource.Graphics
{
    public class PathResolver
    {
        public static string GetSvgPath(string iconName)
        {
            return "resource://NorbeVio.Resources." + iconName + ".svg";
        }
    }
}
