/*
 * Declares parsing of an incoming Uri into a UrlParseResult, with a flag telling whether the app
 * was already started, and three builders returning equipment URL strings.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Services.UrlHandlingService
{
    public interface IUrlHandlingService
    {
        Task<UrlParseResult> HandleUrl(Uri uri, bool appAlreadyStarted);
        string GetEquipmentIdUrl(string id);
        string GetEquipmentSerialNumberUrl(string serialNumber);
        string GetEquipmentScanningValueUrl(string scanningValue);
    }
}
