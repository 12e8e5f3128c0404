/*
 * Holds a back-office id and a name, fixed at construction because both properties are get-only.
 */
namespace NorbeVio.Dal.Models
{
    public class OrderMainParticipant
    {
        public string BackOfficeId { get; }

        public string Name { get; }

        public OrderMainParticipant(string backOfficeId, string name)
        {
            BackOfficeId = backOfficeId;
            Name = name;
        }
    }
}
