/*
 * Declares an order-menu view that adds nothing to ParticipantsCommonView.
 */
namespace NorbeVio.Content.Participants
{
    public class ParticipantsOrderMenuView : ParticipantsCommonView
    {
        public ParticipantsOrderMenuView()
        {
        }
    }
}
