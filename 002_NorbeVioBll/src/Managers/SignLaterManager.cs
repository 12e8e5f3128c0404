/*
 * Exposes the sign-later list repository as two queries. One copies every row into a new list, and
 * the other only asks whether any row exists.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class SignLaterManager : ISignLaterManager
    {
        private readonly ISignLaterListRepository _signLaterRepository;

        public SignLaterManager(
            ISignLaterListRepository signLaterRepository)
        {
            _signLaterRepository = signLaterRepository;
        }

        public List<VSignLater> GetItemsToSign() => _signLaterRepository.Get().ToList();
        
        public bool HasItemsToSign() => _signLaterRepository.Any();
    }
}
