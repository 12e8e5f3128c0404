using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers{public class ArticleRequestManagerWrapper : ContainerObjectWrapper<IArticleRequestManager>, IArticleRequestManager{public List<ArticleLocationModel> GetArticleLocationsFromResponse(string response)
{return _lazy.Value.GetArticleLocationsFromResponse(response);}public ArticleRequestManagerWrapper(Func<IArticleRequestManager> factory) : base(factory){}}}
