namespace NorbeVio.Content.QuickList.AddToOrder
{
    /// <summary>
    /// Values of a salary code's Kjorebok field (SalaryCode.TravelLog).
    /// </summary>
    public enum DriverLogType
    {
        Inactive = 0
    }

    /// <summary>
    /// Values of a salary code's KjorebokTypeBil field (SalaryCode.TravelLogCarType); 0 means no
    /// driver-log vehicle.
    /// </summary>
    public enum TravelLogCarType
    {
        Unknown = 0,
        Car = 1,
        Bike = 2
    }

    /// <summary>
    /// Values of a salary code's HoursType field; types below Regie are ordinary working hours.
    /// </summary>
    public enum HoursType
    {
        Regie = 5
    }
}
