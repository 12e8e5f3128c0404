/*
 * Renderer contract that loads a report URL into a web view.
 */
namespace NorbeVio.Controls
{
    public interface IReportWebViewRenderer
    {
        void LoadReportUrl(string url);
    }
}
