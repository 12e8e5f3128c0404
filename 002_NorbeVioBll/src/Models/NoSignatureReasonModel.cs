/*
 * Pairs a reason text with its id; only the constructor sets the text.
 */
namespace NorbeVio.Bll.Models
{
    public class NoSignatureReasonModel
    {
        public NoSignatureReasonModel(string text, int id)
        {
            Text = text;
            Id = id;
        }

        public string Text { get; private set; }
        public int Id { get; set; }
    }
}
