using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
	/// <summary>
	/// Exposes the base async repository for Sluttkontroll through ISluttkontrollRepository and
	/// adds no members.
	/// </summary>
	public class SlutkontrollRepository : BaseRepositoryAsync<Sluttkontroll>, ISluttkontrollRepository
	{
	}
}
