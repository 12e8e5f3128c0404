/*
 * Six static getters each pass one fixed icon name to PathResolver.GetSvgPath, calling it on every
 * read; Delete passes delete_gray, not the delete literal Controls uses.
 */
namespace NorbeVio.Resource.Graphics
{
    public class ImageEditor
    {
        public static string Undo => PathResolver.GetSvgPath("undo_gray");
        public static string Redo => PathResolver.GetSvgPath("redo");
        public static string Delete => PathResolver.GetSvgPath("delete_gray");
        public static string Camera => PathResolver.GetSvgPath("camera");
        public static string Pencil => PathResolver.GetSvgPath("pencil");
        public static string Rotate => PathResolver.GetSvgPath("rotate-left");
    }
}
