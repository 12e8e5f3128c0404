/*
 * Appointment change states. Delete and Deleted share 2, and 4 has no name.
 */
namespace NorbeVio.Dal.Enums
{
    public enum AppointmentChangeFlag
    {
        NotChanged = 0,
        Changed = 1,
        Deleted = 2,
        New = 3,
        Delete = Deleted,
        ExternalId = 5,
        InsertSendToBackOffice = 6
    }
}
