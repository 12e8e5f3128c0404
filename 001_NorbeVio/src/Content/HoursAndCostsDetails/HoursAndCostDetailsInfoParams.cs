/*
 * Holds the inputs for an hours-and-costs detail screen: title, info text, visibility flags,
 * dates, an amount and a submit callback. The callback takes an instance of this same type and
 * returns a Task.
 */
using System;
using System.Threading.Tasks;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class HoursAndCostDetailsInfoParams
    {
        public string Title { get; set; }
        public bool IsEnabled { get; set; }
        public string InfoTextLabel { get; set; }
        public bool IsInfoTextVisible { get; set; }
        public string InfoText { get; set; }
        public bool IsCreateDescriptionVisible { get; set; }
        public int DescriptionOrderId { get; set; }

        public DateTime DescriptionDate { get; set; }
        /// <summary>
        /// These dates are nullable, so a date that is not set can be told apart from a real one.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }

        public DateTime InitialStartDate { get; set; }
        public DateTime InitialEndDate { get; set; }
        public bool IsDatesVisible { get; set; }

        /// <summary>
        /// Being nullable lets a missing amount be told apart from zero.
        /// </summary>
        public double? Amount { get; set; }
        public bool IsCalculateAmountVisible { get; set; }
        public bool ProhibitsEndBeforeStart { get; set; }

        public Func<HoursAndCostDetailsInfoParams, Task> SubmitCallback { get; set; }
    }
}
