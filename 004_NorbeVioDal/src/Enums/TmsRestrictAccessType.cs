namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// Values of Settings.TMSRestrictAccessType; with PasswordForEdit a locked timer needs the password.
    /// </summary>
    public enum TmsRestrictAccessType
    {
        PasswordForEdit = 2
    }
}
