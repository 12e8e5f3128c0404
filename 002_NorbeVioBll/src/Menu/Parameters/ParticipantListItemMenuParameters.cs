/*
 * Marks a participant list item context menu. The constructor sets only the id, so callers fill in
 * the rest through setters; anything left unset stays 0 or false.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class ParticipantListItemMenuParameters : MenuParameters
	{
		public ParticipantListItemMenuParameters() : base(MenuId.ParticipantsListItemContextMenu, true)
		{
		}
		public int OrderId { get; set; }
		public bool IsMainParticipant { get; set; }
		public bool IsNewParticipant { get; set; }
		public bool CanCall { get; set; }
		public bool CanSendSms { get; set; }
	}
}
