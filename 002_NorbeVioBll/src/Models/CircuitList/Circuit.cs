/*
 * Describes one circuit as XML elements and keeps every value as text. The three numeric values
 * also have typed double? properties that XmlSerializer ignores. Each of these reads by parsing
 * its text twin through NumberHelper.GetDouble and writes by formatting back into that text. The
 * text property is the only stored value, so the two never diverge.
 */
using System.Globalization;
using System.Xml.Serialization;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "Circuit")]
	public class Circuit
	{
	    [XmlElement(ElementName = "CableLength")]
	    public string CableLengthAsText { get; set; }
	    [XmlIgnore]
	    public double? CableLength
	    {
	        get => NumberHelper.GetDouble(CableLengthAsText);
	        // Setting 2.5 stores "2.5" whatever the current culture, because the invariant culture
	        // always uses a point; setting null stores an empty string.
	        set => CableLengthAsText = (value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
	    }
	    [XmlElement(ElementName = "CableRefInst")]
	    public string CableRefInst { get; set; }
	    [XmlElement(ElementName = "CableSize")]
	    public string CableSize { get; set; }
	    [XmlElement(ElementName = "CircuitNo")]
	    public string CircuitNo { get; set; }
	    [XmlElement(ElementName = "Description")]
	    public string Description { get; set; }
	    [XmlElement(ElementName = "EarthLeakageBreakerDropOutCurrent")]
	    public string EarthLeakageBreakerDropOutCurrentAsText { get; set; }
	    [XmlIgnore]
	    public double? EarthLeakageBreakerDropOutCurrent
	    {
	        get => NumberHelper.GetDouble(EarthLeakageBreakerDropOutCurrentAsText);
	        set => EarthLeakageBreakerDropOutCurrentAsText = (value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
	    }
	    [XmlElement(ElementName = "ProtectionCharacteristic")]
	    public string ProtectionCharacteristic { get; set; }
	    [XmlElement(ElementName = "ProtectionNominalCurrent")]
	    public string ProtectionNominalCurrentAsText { get; set; }
	    [XmlIgnore]
	    public double? ProtectionNominalCurrent
	    {
	        get => NumberHelper.GetDouble(ProtectionNominalCurrentAsText);
	        set => ProtectionNominalCurrentAsText = (value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
	    }
	    [XmlElement(ElementName = "ProtectionType")]
	    public string ProtectionType { get; set; }
	    [XmlElement(ElementName = "TerminalStrip")]
	    public string TerminalStrip { get; set; }

	    /// <summary>
	    /// Every text starts empty, not null, so the typed getters begin from empty text.
	    /// </summary>
	    public Circuit()
	    {
	        CableLengthAsText = string.Empty;
	        CableRefInst = string.Empty;
	        CableSize = string.Empty;
	        CircuitNo = string.Empty;
	        Description = string.Empty;
	        EarthLeakageBreakerDropOutCurrentAsText = string.Empty;
	        ProtectionCharacteristic = string.Empty;
	        ProtectionNominalCurrentAsText = string.Empty;
	        ProtectionType = string.Empty;
	        TerminalStrip = string.Empty;
	    }

	    /// <summary>
	    /// All fields are strings, so a shallow copy shares nothing mutable with the original.
	    /// </summary>
	    public Circuit Clone()
	    {
	        return (Circuit)MemberwiseClone();
	    }

    }
}
