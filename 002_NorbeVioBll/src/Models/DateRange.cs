/*
 * Holds a start and end moment; nothing here checks that From precedes To.
 */
using System;

namespace NorbeVio.Bll.Models
{
	public class DateRange
	{
		public DateTime From { get; set; }
		public DateTime To { get; set; }
	}
}
