/*
 * Registered for every Xamarin.Forms Frame, this renderer lets the base renderer draw the frame as
 * usual. It then strokes a rounded-rectangle outline over it in the element's OutlineColor.
 */
using Android.Content;
using Android.Graphics;
using NorbeVio.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Frame), typeof(BaseFrameRenderer))]
namespace NorbeVio.Droid.Renderer
{
    public class BaseFrameRenderer : FrameRenderer
    {
        public BaseFrameRenderer(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

            // The corner radius 4 is in device-independent units and is converted to pixels inside
            // DrawOutline.
            DrawOutline(canvas, canvas.Width, canvas.Height, 4);
        }

        private void DrawOutline(Canvas canvas, int width, int height, float cornerRadius)
        {
            Paint borderPaint = new Paint
            {
                AntiAlias = true

            };

            // The using blocks dispose the paint, path and rectangle wrappers once the outline is
            // drawn.
            using (borderPaint)
            using (Path path = new Path())
            using (Path.Direction direction = Path.Direction.Cw)
            using (Paint.Style style = Paint.Style.Stroke)
            using (RectF rectF = new RectF(0, 0, width, height))
            {
                // ToPixels scales by screen density. At density 2, a radius of 4 becomes 8 pixels
                // on both axes.
                float xCornerRadius = Xamarin.Forms.Forms.Context.ToPixels(cornerRadius);
                float yCornerRadius = Xamarin.Forms.Forms.Context.ToPixels(cornerRadius);

                path.AddRoundRect(rectF, xCornerRadius, yCornerRadius, direction);

                // The stroke width of 2 is in raw pixels and is not converted.
                borderPaint.StrokeWidth = 2;
                borderPaint.SetStyle(style);
                borderPaint.Color = Element.OutlineColor.ToAndroid();

                canvas.DrawPath(path, borderPaint);
            }
        }
    }
}
