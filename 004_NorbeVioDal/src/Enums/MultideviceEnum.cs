/*
 * Multi-device states 0 to 3. MultipleDevices and OnlyTimeInput alias values 1 and 2.
 */
namespace NorbeVio.Dal.Enums
{
    public enum MultideviceEnum
    {
        SingleDevice = 0,
        DeviceActive = 1,
        DeviceLoggedOut = 2,
        LastState = 3,
        MultipleDevices = DeviceActive,
        OnlyTimeInput = DeviceLoggedOut
    }
}
