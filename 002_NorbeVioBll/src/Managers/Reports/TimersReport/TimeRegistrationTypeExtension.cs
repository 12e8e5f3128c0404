/*
 * Maps each TimeRegistrationType to the upper-case name that the timers report writes as the type
 * attribute of every registration entry. Seven enum members have names; every other value yields
 * an empty string.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Managers.Reports.TimersReport
{
    static class TimeRegistrationTypeExtension
    {
        /// <summary>
        /// These are static readonly fields rather than const, so they are read at run time instead
        /// of being inlined into callers.
        /// </summary>
        private static readonly string RegistrationNameTravel = "TRAVEL";
        private static readonly string RegistrationNameWork = "WORK";
        private static readonly string RegistrationNameBreak = "BREAK";
        private static readonly string RegistrationNameStartDay = "START_DAY";
        private static readonly string RegistrationNameEndDay = "END_DAY";
        private static readonly string RegistrationNameHoliday = "HOLIDAY";
        private static readonly string RegistrationNameSickness = "SICKNESS";

        /// <summary>
        /// Extension method, called as registrationType.GetRegistrationTypeName(). The class has no
        /// access modifier, so it is internal and only this assembly can call it.
        /// </summary>
        public static string GetRegistrationTypeName(this TimeRegistrationType registrationType)
        {
            switch (registrationType)
            {
                case TimeRegistrationType.Travel:
                    return RegistrationNameTravel;

                case TimeRegistrationType.Work:
                    return RegistrationNameWork;

                case TimeRegistrationType.Break:
                    return RegistrationNameBreak;

                case TimeRegistrationType.StartDay:
                    return RegistrationNameStartDay;

                case TimeRegistrationType.EndDay:
                    return RegistrationNameEndDay;

                case TimeRegistrationType.Holiday:
                    return RegistrationNameHoliday;

                case TimeRegistrationType.Sickness:
                    return RegistrationNameSickness;

                // None lands here, as does any integer cast to the enum that has no case above.
                // The timers report manager throws on None before it reaches this call.
                default:
                    return string.Empty;
            }
        }
    }
}
