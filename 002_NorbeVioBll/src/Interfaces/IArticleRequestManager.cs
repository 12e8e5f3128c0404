/*
 * Turns a raw string response into a list of ArticleLocationModel.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IArticleRequestManager
    {
        List<ArticleLocationModel> GetArticleLocationsFromResponse(string response);
    }
}
