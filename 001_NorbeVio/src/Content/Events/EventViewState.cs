/*
 * Display states of an event, with explicit values 0 through 7 fixing their numbering.
 */
namespace NorbeVio.Content.Events
{
	public enum EventViewState
	{
		Overdue = 0,
		Warning = 1,
		Upcoming = 2,
		Stopped = 3,
		Disabled = 4,
		Waiting = 5,
		Done = 6,
		Dismissed = 7
	}
}
