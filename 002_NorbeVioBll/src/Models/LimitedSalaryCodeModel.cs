/*
 * Per salary code, whether signing is mandatory and whether it may be used for registration.
 */
namespace NorbeVio.Bll.Models
{
    public class LimitedSalaryCodeModel
    {
        public int Id { get; set; }
        public bool SigningMandatory { get; set; }
        public bool AvailableForRegistration { get; set; }
    }
}
