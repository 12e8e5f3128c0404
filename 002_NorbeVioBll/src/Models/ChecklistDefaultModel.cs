/*
 * Describes a default checklist: its type and name, deletion and signature rules, and whether to
 * add it to all participants or tie it to one installation.
 */
using NorbeVio.Dal.XmlModels;
namespace NorbeVio.Bll.Models
{
    public class ChecklistDefaultModel
    {
        public int Type { get; set; }
        public string Name { get; set; }
        public bool CanBeDeleted { get; set; }
        public bool CustomerSignatureNeeded { get; set; }
        public bool AddToAllParticipants { get; set; }
        public bool IgnoreAddChecklistOnlyIfDefinedOnInstallation { get; set; }
        public int InstallationID { get; set; }
    }
}
