using System.Resources;
using NorbeVio.Core;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource;
using NorbeVio.Sync;
using Plugin.Calendars.Abstractions;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Messaging;
using Poz1.NFCForms.Abstract;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorbeVio
{
    public partial class App : Application, IProcessDatabaseChanges
    {
    }
}
