using System;

namespace NorbeVio.Core.Messaging
{
	/// <summary>
	/// The SQLite update hook's operation codes; OrderDescription marks a change that comes from an
	/// order's descriptions.
	/// </summary>
	public enum DatabaseChangeType
	{
		Delete = 9,
		Insert = 18,
		Update = 23,
		OrderDescription = 256
	}

	public enum ModelChangeType
	{
		Add,
		Added,
		Edit,
		Modified,
		Updated,
		Removed,
		Deleted
	}
}
