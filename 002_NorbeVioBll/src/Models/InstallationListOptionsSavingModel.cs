/*
 * One saved on/off option for a list screen, keyed by screen id and field id.
 */
namespace NorbeVio.Bll.Models
{
    public class InstallationListOptionsSavingModel
    {
        public string ScreenId { get; set; }
        public string FieldId { get; set; }
        public bool Value { get; set; }
    }
}
