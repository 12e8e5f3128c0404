/*
 * Installation list modes; Default is set to 5, directly after MultiPicker.
 */
namespace NorbeVio.Bll.Enums
{
    public enum InstallationListMode
    {
        Standalone,
        OrderInstallations,
        ServiceTasksInstallations,
        Picker,
        MultiPicker,
        Default = 5
    }
}
