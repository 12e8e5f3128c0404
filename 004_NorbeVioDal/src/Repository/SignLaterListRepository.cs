using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
	/// <summary>
	/// Exposes the base async repository for VSignLater and adds no members.
	/// </summary>
	public class SignLaterListRepository : BaseRepositoryAsync<VSignLater>, ISignLaterListRepository
	{
	}
}
