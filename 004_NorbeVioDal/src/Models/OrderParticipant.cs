/*
 * Carries a participant id and a status set by the constructor, plus an Exists flag that the
 * constructor leaves at false.
 */
namespace NorbeVio.Dal.Models
{
    public class OrderParticipant
    {
        public OrderParticipant(int id, int participantStatus)
        {
            Id = id;
            Status = participantStatus;
        }

        public int Id { get; set; }

        public int Status { get; set; }

        public bool Exists { get; set; }
    }
}
