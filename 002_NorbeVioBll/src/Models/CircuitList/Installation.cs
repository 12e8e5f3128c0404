/*
 * Maps an installation's number, meter number and two dates to XML attributes. The dates are
 * stored as text. LastChangedDate and NewInstallationDate are typed views over that text: they
 * parse it on read and format it on write.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "Installation")]
	public class Installation
	{
	    private static readonly string DateFormatWithDots = "dd.MM.yyyy";
	    private static readonly string DateFormatWithSlashes = "dd/MM/yyyy";
	    /// <summary>
	    /// Reading accepts day-first text in either the dotted or the slashed format, so a value
	    /// starting 05 names the fifth day; any other text makes ParseExact throw a
	    /// FormatException.
	    /// </summary>
	    private static readonly string[] SupportedDateFormats = { DateFormatWithDots , DateFormatWithSlashes };

        [XmlAttribute(AttributeName = "DateLastChanged")]
		public string DateLastChangedAsText { get; set; }
	    [XmlIgnore]
	    public DateTime? LastChangedDate
	    {
	        // Empty or null text reads as no date and is not parsed.
	        get => string.IsNullOrEmpty(DateLastChangedAsText) ? (DateTime?)null : DateTime.ParseExact(DateLastChangedAsText, SupportedDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
	        // Writing always uses the dotted format, so a slashed date that is read and set back
	        // is rewritten with dots; null writes an empty string.
	        set => DateLastChangedAsText = value?.ToString(DateFormatWithDots) ?? "";
	    }
	    [XmlAttribute(AttributeName = "DateNewInstallation")]
	    public string DateNewInstallationAsText { get; set; }
	    [XmlIgnore]
	    public DateTime? NewInstallationDate
	    {
	        get => string.IsNullOrEmpty(DateNewInstallationAsText) ? (DateTime?)null : DateTime.ParseExact(DateNewInstallationAsText, SupportedDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
	        set => DateNewInstallationAsText = value?.ToString(DateFormatWithDots) ?? "";
	    }

        [XmlAttribute(AttributeName = "InstallationNo")]
		public string InstallationNo { get; set; }
		[XmlAttribute(AttributeName = "MeterNo")]
		public string MeterNo { get; set; }

		public Installation()
		{
			DateLastChangedAsText = string.Empty;
            DateNewInstallationAsText  = string.Empty;
            InstallationNo = string.Empty;
            MeterNo = string.Empty;
        }

	    /// <summary>
	    /// A shallow copy suffices because all instance members are strings; the format fields are
	    /// static and shared.
	    /// </summary>
	    public Installation Clone()
	    {
	        return (Installation)MemberwiseClone();
	    }

    }
}
