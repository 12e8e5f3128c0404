using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;
using Plugin.Geolocator.Abstractions;
using Position = Plugin.Geolocator.Abstractions.Position;

namespace NorbeVio.Bll.Interfaces
{
	/// <summary>
	/// Basic class for starting/stoping timer info.
	/// </summary>
	public class StartStopInfoBase
	{
		/// <summary>
		/// Order id.
		/// </summary>
		public int OrderId { get; set; }
		/// <summary>
		/// Salary code id.
		/// </summary>
		public int SalaryCodeId { get; set; }
		/// <summary>
		/// Income category id.
		/// </summary>
		public int IncomeCategoryId { get; set; }
		/// <summary>
		/// Start time.
		/// </summary>
		public DateTime StartTime { get; set; }
		/// <summary>
		/// Grouping 1
		/// </summary>
		public string Grouping1 { get; set; }
		/// <summary>
		/// Grouping 2
		/// </summary>
		public string Grouping2 { get; set; }
		/// <summary>
		/// Grouping 3
		/// </summary>
		public string Grouping3 { get; set; }
		/// <summary>
		/// Startmileage
		/// </summary>
		public double StartMileage { get; set; }
		/// <summary>
		/// Stopmileage can be added while typing in the field
		/// </summary>
		public double StopMileage { get; set; }
	}

	/// <summary>
	/// Class contains values for existing timer info record persisting (update).
	/// </summary>
	public class SimpleTimerStoppingInfo : StartStopInfoBase
	{
		/// <summary>
		/// Stop time.
		/// </summary>
		public DateTime StopTime { get; set; }

		/// <summary>
		/// Info.
		/// </summary>
		public string Info { get; set; }

		/// <summary>
		/// Rate.
		/// </summary>
		public double Rate { get; set; }

		/// <summary>
		/// Equipment id.
		/// </summary>
		public int EquipmentId { get; set; }

		/// <summary>
		/// Mileage salary code id.
		/// </summary>
		public int MileageSalaryCodeId { get; set; }

		/// <summary>
		/// Mileage amount.
		/// </summary>
		public double MileageAmount { get; set; }
	}

	/// <summary>
	/// Class contains values for new timer info record persisting (insert).
	/// </summary>
	public class SimpleTimerStartingInfo : StartStopInfoBase
	{
		/// <summary>
		/// TimerType.
		/// </summary>
		public TimerType TimerType { get; set; }

		/// <summary>
		/// Order number.
		/// </summary>
		public string OrderNumber { get; set; }

		/// <summary>
		/// Customer name.
		/// </summary>
		public string CustomerName { get; set; }

        /// <summary>
        /// Task number.
        /// </summary>
        public int TaskId { get; set; }
	}

	/// <summary>
	/// Data class for sending after Timer actions including possibly mileage record.
	/// </summary>
	public class TimerModel
	{
		public TimerModel(HoursAndCost mainTimerRecord)
		{
			MainTimerRecord = mainTimerRecord;
		}

		public TimerModel(HoursAndCost mainTimerRecord, HoursAndCost mileageRecord)
		{
			MainTimerRecord = mainTimerRecord;
			MileageRecord = mileageRecord;
		}

		public HoursAndCost MainTimerRecord { get; }

		public HoursAndCost MileageRecord { get; }
	}
}

namespace NorbeVio.Bll.Interfaces
{
	/// <summary>
	/// Class for returning result of starting a timer.
	/// </summary>
	public class StartTimerAsyncResult
	{
		public bool RescheduleEventNotifications { get; }

		public StartTimerAsyncResult(bool rescheduleEventNotifications)
		{
			RescheduleEventNotifications = rescheduleEventNotifications;
		}
	}

	/// <summary>
	/// Summary of timer totals and running timers.
	/// </summary>
	public class TimersSummaryInfo
	{
		public TimeSpan TravelTotal { get; set; }
		public TimeSpan WorkTotal { get; set; }
		public TimeSpan BreakTotal { get; set; }
		/// <summary>
		/// Derived on each read, e.g. 1h travel + 3h work + 0.5h break gives 4.5h.
		/// </summary>
		public TimeSpan SumTotal => TravelTotal + WorkTotal + BreakTotal;
		public TimerStartingInfo ActiveTimerInfo { get; set; }
		/// <summary>
		/// A break timer running at the same time as the active timer, tracked apart from it.
		/// </summary>
		public TimerStartingInfo SimultaneousBreakTimerInfo { get; set; }
		public TimerStartingInfo OdometerTimerInfo { get; set; }
	}

	/// <summary>
	/// Represents information required for running timer.
	/// </summary>
	public class TimerStartingInfo
	{
		/// <summary>
		/// Timer, order, salary code and income category are fixed at construction; the other
		/// fields can be set later.
		/// </summary>
		public TimerStartingInfo(DateTime startDateTime, TimerType timer, int orderId, int salaryCodeId,
			int incomeCategoryId)
		{
			StartDateTime = startDateTime;
			Timer = timer;
			OrderId = orderId;
			SalaryCodeId= salaryCodeId;
			IncomeCategoryId = incomeCategoryId;
		}
		/// <summary>
		///  Geographical position.
		/// </summary>
		public Position Position { get; set; }
		/// <summary>
		/// Timer.
		/// </summary>
		public TimerType Timer { get; }
		/// <summary>
		/// Order id.
		/// </summary>
		public int OrderId{ get; }

		public int SalaryCodeId { get; }
        /// <summary>
        /// A zero value can be checked against InvalidatingManagerBase.ID_NONE.
        /// </summary>
        public int IncomeCategoryId { get; }
		/// <summary>
		/// Additional info.
		/// </summary>
		public string Info { get; set; }

		/// <summary>
		/// Grouping 1
		/// </summary>
		public string Grouping1 { get; set; }

		/// <summary>
		/// Grouping 2
		/// </summary>
		public string Grouping2 { get; set; }

		/// <summary>
		/// Grouping 3
		/// </summary>
		public string Grouping3 { get; set; }

		/// <summary>
		/// Equipment id.
		/// </summary>
		public int EquipmentId { get; set; }

		/// <summary>
		/// Timer start date time.
		/// </summary>
		public DateTime StartDateTime { get; set; }

		/// <summary>
		/// Timer start date time.
		/// </summary>
		public DateTime RealStartDateTime { get; set; }

		/// <summary>
		/// Task id.
		/// </summary>
		public int TaskId { get; set; }

		/// <summary>
		/// Mileage at the start of the odometer counting.
		/// </summary>
		public double StartMileage { get; set; }
	}

	/// <summary>
	/// Data class for sending after EndDay action.
	/// </summary>
	public class StartEndDayInfo
	{
		public StartEndDayInfo(DateTime dateTime, double odometer, Position position, ChecklistInMemory checklistInMemory)
		{
			DateTime = dateTime;
			Odometer = odometer;
			Position = position;
			ChecklistInMemory = checklistInMemory;
		}

		public DateTime DateTime { get; }

		public double Odometer { get; }

		public Position Position { get; }

		public ChecklistInMemory ChecklistInMemory { get; }
	}
}
