namespace NorbeVio.Resource.Graphics
{
    //Icons and stuff like that
    public class Settings
    {
        /// <summary>
        /// Default size in device-independent units; width and height are equal so square icons
        /// keep their shape.
        /// </summary>
        public static double CustomButtonDefaultImageWidth = 24;
        public static double CustomButtonDefaultImageHeight = 24;
    }
}
