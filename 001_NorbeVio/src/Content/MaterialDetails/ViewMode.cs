/*
 * Modes for the material details screen: viewing, three ways of adding, copying, editing or
 * moving.
 */
namespace NorbeVio.Content.MaterialDetails
{
    public enum ViewMode
    {
        View,
        Add,
        AddArticleWithKnownNr,
        AddMiscArticle,
        Copy,
        CopyFromQuote,
        Edit,
        MoveToAnotherOrder
    }
}
