/*
 * Turns an XML stock response into a list of article locations, one per child element of the root.
 * Each child must carry StoreType, Name, Owner, StockLevel and Phone elements.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Threading;

namespace NorbeVio.Bll.Managers{public class ArticleRequestManager : IArticleRequestManager{private const string StoreTypeTag = "StoreType";
private const string NameTag = "Name";
private const string OwnerTag = "Owner";
private const string StockLevelTag = "StockLevel";
private const string PhoneTag = "Phone";
/// <summary>
/// The response writes decimals with a comma, so "3,5" becomes "3.5" under a culture whose
/// separator is a dot, before NumberHelper.GetDouble reads it.
/// </summary>
private const string AricleQueryDecimalSeparator = ",";public List<ArticleLocationModel> GetArticleLocationsFromResponse(string response){var decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
// A StoreType that fails to parse gives 0, and a stock level that GetDouble cannot read gives 0.0.
// A missing child element makes Element return null, so reading .Value throws.
var articleLocations = new List<ArticleLocationModel>();var xDoc = XDocument.Parse(response);var root = xDoc.Root;foreach (var element in root.Elements()){int.TryParse(element.Element(StoreTypeTag).Value, out var storeType);var stockLevel = NumberHelper.GetDouble(element.Element(StockLevelTag).Value.Replace(AricleQueryDecimalSeparator, decimalSeparator)) ?? default(double);var name = element.Element(NameTag).Value;var owner = element.Element(OwnerTag).Value;var phone = element.Element(PhoneTag).Value;
articleLocations.Add(new ArticleLocationModel{Name = name,Owner = owner,Phone = phone,StockLevel = stockLevel,StoreType = storeType});}
// A root with no children yields an empty list.
return articleLocations;}}}
