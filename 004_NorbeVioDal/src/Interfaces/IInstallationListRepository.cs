/*
 * Read contract for VInstallationList rows under a parent installation. It can also narrow them to
 * one preferred technician.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IInstallationListRepository : IBaseRepository<VInstallationList>
    {
        IEnumerable<VInstallationList> GetAllSubtreeInstallations(int parentInstallationId);
        IEnumerable<VInstallationList> GetPrefferedTechnicianInstallations(int technitianId, int parentInstallationId);
    }
}
