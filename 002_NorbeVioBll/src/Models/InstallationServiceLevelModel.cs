/*
 * Reads a stored service-level row and exposes its time window as hours and minutes and its
 * response time in hours; a name-only constructor builds an entry that holds just a name.
 */
using DbModel = NorbeVio.Dal.Models.InstallationSLA;

namespace NorbeVio.Bll.Models
{
    public class InstallationServiceLevelModel
    {
        public DbModel _entity;
        public InstallationServiceLevelModel(DbModel installationSLA)
        {
            _entity = installationSLA;
            Id = _entity.ID_InstallationServiceLevel;
            ServiceLevelName = _entity.Name;
            // Stored times are seconds; % 86400 keeps the time of day and integer division splits
            // it, e.g. 30600 gives 8 hours and (30600 % 3600) / 60 = 30 minutes.
            HoursFrom = (_entity.TimeFrom % 86400) / 3600;
            MinutesFrom = (_entity.TimeFrom % 3600) / 60;
            HoursTo = (_entity.TimeTo % 86400) / 3600;
            MinutesTo = (_entity.TimeTo % 3600) / 60;
            // Dividing by 3600d keeps fractions: 5400 seconds becomes 1.5 hours.
            ResponseTime = _entity.RequestResponseTime / 3600d;
        }

        public InstallationServiceLevelModel(string name)
        {
            // Leaves _entity null and every numeric value at 0.
            ServiceLevelName = name;
        }

        public int Id { get; }
        public string ServiceLevelName { get; set; }
        public int HoursFrom { get; }
        public int MinutesFrom { get; }
        public int HoursTo { get; }
        public int MinutesTo { get; }
        public double ResponseTime { get; }
    }
}
