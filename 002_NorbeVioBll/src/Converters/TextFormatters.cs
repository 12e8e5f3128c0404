/*
 * Builds display strings for equipment, material units, people, orders, salary codes, amounts,
 * addresses and coordinates. Most methods join an identifier and a name as "id - name" and fall
 * back to the name alone when the id is missing or hidden. Addresses are assembled in a
 * StringBuilder through the Append helpers, which skip empty values and add a separator only when
 * the builder already holds text, so no result starts with a separator. GetWorkplaceAddress and
 * GetDepartmentAddress fix the layout flags and choose which fields to pass to FormatAddress.
 */
using System;
using System.Text;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Converters
{
    public static class TextFormatters
    {
        public static string CompileEquipmentName(string idBaksystem, int idInstallation, string installationName, bool displayEquipmentNumber)
        {
            // The localized "none" option is shown only when both identifiers are missing.
            if (idInstallation == 0 && string.IsNullOrEmpty(idBaksystem))
            {
                return SharedStrings.Common_OptionNone;
            }
            if (displayEquipmentNumber)
            {
                // The back-office id is preferred; otherwise the installation id is shown without
                // its sign, so -42 appears as 42.
                string equipmentId = string.IsNullOrEmpty(idBaksystem) ? Math.Abs(idInstallation).ToString() : idBaksystem;
                string equipmentName = string.IsNullOrEmpty(installationName) ? SharedStrings.Unknown : installationName;
                return equipmentId + " - " + equipmentName;
            }
            else
            {
                // Without the number, the installation name is returned as it is, with no fallback
                // for an empty name.
                return installationName;
            }
        }

        public static string GetMaterialUnitForUI(string unitFromTable, bool removeStk)
        {
            // All checks ignore case. A missing unit and "000" always become "EA", "stk" does so
            // only when removeStk is set, "l" and "m" become "LTR" and "MTR", and anything else
            // passes through unchanged.
            if (string.IsNullOrEmpty(unitFromTable) || (removeStk && unitFromTable.Equals("stk", StringComparison.OrdinalIgnoreCase)) || unitFromTable.Equals("000", StringComparison.OrdinalIgnoreCase))
            {
                return "EA";
            }

            if (unitFromTable.Equals("l", StringComparison.OrdinalIgnoreCase))
            {
                return "LTR";
            }

            if (unitFromTable.Equals("m", StringComparison.OrdinalIgnoreCase))
            {
                return "MTR";
            }

            return unitFromTable;
        }

        public static string EmployeeFormatting(string id, string name, bool showEmployeeId, string departmentName = null)
        {
            // The id is left out when showEmployeeId is false or the id equals the empty string.
            // For example, id 12, name N and department D give "12 - N (D)".
            string formatted = showEmployeeId && !string.Empty.Equals(id) ? id + " - " + name : name;

            if (!string.IsNullOrWhiteSpace(departmentName))
            {
                formatted = $"{formatted} ({departmentName})";
            }

            return formatted;
        }

        public static string OrderCustomerFormatting(string orderBackofficeId, int orderId, string customerName)
        {
            // The back-office id comes first; otherwise the order id is shown without its sign.
            string idToDisplay = !string.IsNullOrEmpty(orderBackofficeId) ? orderBackofficeId : Math.Abs(orderId).ToString();
            if (string.IsNullOrEmpty(customerName))
            {
                return idToDisplay;
            }
            else
            {
                return idToDisplay + " - " + customerName;
            }
        }

        public static string GetNumericText(int number, bool replaceZeroWithEmptyString)
        {
            return replaceZeroWithEmptyString && number == 0 ? string.Empty : number.ToString();
        }

        public static string FormatIncomeCategory(string id, string name)
        {
            // An id of only whitespace counts as missing here, while FormatSalaryCode checks only
            // for null or empty.
            return !string.IsNullOrWhiteSpace(id) ? id + " - " + name : name;
        }

        public static string FormatSalaryCode(string backOfficeId, string description, bool showCostElementNo)
        {
            if (!showCostElementNo || string.IsNullOrEmpty(backOfficeId))
            {
                return description;
            }

            return backOfficeId + " - " + description;
        }

        public static string FormatHoursAmount(
            double amount,
            int? salaryCodeUnit,
            int? salaryCodeHoursType,
            bool hoursMinutesInput)
        {
            // IsTimeInput can be true only when hoursMinutesInput is set, so this branch always
            // yields hours and minutes such as "01:45".
            if (SalaryCodeHelper.IsTimeInput(salaryCodeUnit, salaryCodeHoursType, hoursMinutesInput))
            {
                return DateHelper.GetTimeStringOrQuantity(amount, hoursMinutesInput);
            }

            return NumberHelper.Format(amount);
        }

        public static string GetWorkplaceAddress(Ordre order, bool isDriverLog)
        {
            if (order == null)
            {
                return string.Empty;
            }

            // For driver logs, the work location name is both blanked and hidden through
            // displayName. The address is one line, with the postcode after the street lines.
            return FormatAddress(
                    isDriverLog ? string.Empty : order.ArbAdresseNavn,
                    order.Arbeidssted,
                    order.ArbGateNummer,
                    order.ArbAdresse2,
                    order.ArbAdresse3,
                    order.ArbPostnr,
                    order.ArbPoststed,
                    order.ArbAdresse4,
                    true,
                    false,
                    true,
                    !isDriverLog);
        }

        public static string GetWorkplaceAddress(OrderModel order, bool isDriverLog)
        {
            if (order == null)
            {
                return string.Empty;
            }

            // Uses the same layout as the Ordre overload, reading the model's work location
            // fields.
            return FormatAddress(
                    isDriverLog ? string.Empty : order.WorkLocationName,
                    order.WorkLocationAddress,
                    order.WorkLocationStreet,
                    order.WorkLocationAddress2,
                    order.WorkLocationAddress3,
                    order.WorkLocationPostalCode,
                    order.WorkLocationTown,
                    order.WorkLocationAddress4,
                    true,
                    false,
                    true,
                    !isDriverLog);
        }

        public static string GetDepartmentAddress(Settings settings)
        {
            // Department addresses carry no name and no third or fourth address line.
            return FormatAddress(
                    string.Empty,
                    settings.AvdAdresse1,
                    settings.AvdGateNummer,
                    settings.AvdAdresse2,
                    string.Empty,
                    settings.AvdPostnr,
                    settings.AvdPoststed,
                    string.Empty,
                    true,
                    false,
                    true,
                    false);
        }

        public static string FormatAddress(
            string name,
            string adr1,
            string streetno,
            string adr2,
            string adr3,
            string postcode,
            string town,
            string adr4,
            bool oneLine = true,
            bool postcodeFirst = false,
            bool displayAddress = true,
            bool displayName = true)
        {
            var address = new StringBuilder();
            // Postcode-first order is postcode and town, adr4, name, adr1 with street number,
            // adr2, adr3. The default order is name, adr1 with street number, adr2, adr3, postcode
            // and town, adr4.
            if (postcodeFirst)
            {
                if (displayAddress)
                {
                    BuildAddressWithPostCode(address, postcode, town);
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr4);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr4);
                    }
                }

                if (displayName)
                {
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, name);
                    }
                    else
                    {
                        AppendWithNewLine(address, name);
                    }
                }

                if (displayAddress)
                {
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr1);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr1);
                    }

                    // The street number joins whatever text was appended last with a space, so
                    // when adr1 is empty it attaches to the previous field.
                    AppendWithSpace(address, streetno);

                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr2);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr2);
                    }

                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr3);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr3);
                    }
                }
            }
            else
            {
                if (displayName)
                {
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, name);
                    }
                    else
                    {
                        AppendWithNewLine(address, name);
                    }
                }

                if (displayAddress)
                {
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr1);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr1);
                    }

                    AppendWithSpace(address, streetno);

                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr2);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr2);
                    }

                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr3);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr3);
                    }

                    // The postcode also follows with a space, so in one-line mode name N, adr1 A,
                    // street number 5, postcode P and town T give "N, A 5 P T".
                    BuildAddressWithPostCode(address, postcode, town);
                    if (oneLine)
                    {
                        AppendWithCommaSpace(address, adr4);
                    }
                    else
                    {
                        AppendWithNewLine(address, adr4);
                    }
                }
            }

            if (oneLine && address.Length > 0)
            {
                // Field values can themselves contain line breaks, so in one-line mode each kind
                // of break is replaced with a space.
                address = address.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
            }

            return address.ToString();
        }

        /// <summary>
        /// A one-line variant where fields are joined with commas and the street number with a
        /// space; postcodeFirst only swaps the postcode group and the location group.
        /// </summary>
        public static string FormatAddress(
            string name,
            string workLocationAddress,
            string streetNumber,
            string address2,
            string postCode,
            string town,
            bool postcodeFirst)
        {
            var address = new StringBuilder();

            if (postcodeFirst)
            {
                BuildAddressWithPostCode(address, postCode, town);
                BuildAddressWithLocationData(address, name, workLocationAddress, streetNumber, address2);
            }
            else
            {
                BuildAddressWithLocationData(address, name, workLocationAddress, streetNumber, address2);
                BuildAddressWithPostCode(address, postCode, town);
            }

            return address.ToString();
        }

        private static void BuildAddressWithPostCode(StringBuilder address, string postCode, string town)
        {
            // The town follows a postcode with a space. Without a postcode, the town is separated
            // from earlier text by a comma, as in "A 5, T".
            AppendWithSpace(address, postCode);

            if (!string.IsNullOrEmpty(postCode))
            {
                AppendWithSpace(address, town);
            }
            else
            {
                AppendWithCommaSpace(address, town);
            }
        }

        private static void BuildAddressWithLocationData(
            StringBuilder address,
            string name,
            string workLocationAddress,
            string streetNumber,
            string address2)
        {
            AppendWithCommaSpace(address, name);
            AppendWithCommaSpace(address, workLocationAddress);
            AppendWithSpace(address, streetNumber);
            AppendWithCommaSpace(address, address2);
        }

        public static void AppendWithNewLine(StringBuilder address, string info)
        {
            // Empty values add nothing, and a newline goes in only between values, never at the
            // start.
            if (!string.IsNullOrEmpty(info))
            {
                AppendNewLineIfNotEmpty(address);
                address.Append(info);
            }
        }

        public static void AppendNewLineIfNotEmpty(StringBuilder stringbuilder)
        {
            if (stringbuilder.Length > 0)
            {
                stringbuilder.Append(Environment.NewLine);
            }
        }

        public static void AppendWithCommaSpace(StringBuilder address, string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                AppendCommaSpaceIfNotEmpty(address);
                address.Append(info);
            }
        }

        public static void AppendCommaSpaceIfNotEmpty(StringBuilder stringbuilder)
        {
            if (stringbuilder.Length > 0)
            {
                stringbuilder.Append(", ");
            }
        }

        public static void AppendWithSpace(StringBuilder address, string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                AppendSpaceIfNotEmpty(address);
                address.Append(info);
            }
        }

        /// <summary>
        /// Arguments <c>stringbuilder</c> is supposed to be the actual object,
        /// it is MODIFIED!
        /// </summary>
        
        public static void AppendSpaceIfNotEmpty(StringBuilder stringbuilder)
        {
            if (stringbuilder.Length > 0)
            {
                stringbuilder.Append(" ");
            }
        }

        public static string CoordinatesFormat(int coordinate)
        {
            // The integer coordinate is converted by CoordinatesHelper and printed with six
            // decimals in the current culture.
            return string.Format("{0}", CoordinatesHelper.IntToDoubleCoordinate(coordinate).ToString("0.000000"));
        }
    }
}
