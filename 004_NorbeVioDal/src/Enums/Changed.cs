namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// Values of an installation's Changed column; Added (1) marks a row made on the device for sync.
    /// </summary>
    public enum Changed
    {
        Added = 1
    }
}
