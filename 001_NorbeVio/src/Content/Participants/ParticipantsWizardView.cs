/*
 * Declares a wizard view that adds nothing to ParticipantsCommonView.
 */
namespace NorbeVio.Content.Participants
{
    public class ParticipantsWizardView : ParticipantsCommonView
    {
        public ParticipantsWizardView()
        {
        }
    }
}
