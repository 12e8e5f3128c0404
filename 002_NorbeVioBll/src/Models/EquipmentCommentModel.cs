/*
 * Holds one comment on an installation, with the author id, creation time and an internal flag.
 */
using System;

namespace NorbeVio.Bll.Models
{
	public class EquipmentCommentModel
	{
		public int CommentId { get; set; }
		public string Text { get; set; }
		public int InstallationId { get; set; }
		public int EmployeeId { get; set; }
		public DateTime CreationDate { get; set; }
		public bool IsInternal { get; set; }
	}
}
