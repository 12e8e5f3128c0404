/*
 * Pairs a success flag with a GroupingsEditorPropertyModel result.
 */
namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingsResult
    {
        public bool Successed { get; set; }

        public GroupingsEditorPropertyModel BindableModel { get; set; }
    }
}
