namespace Agilent.Vee.UIControls
{
	/// <summary>
	/// This enum specifies whether the command is a command, query, or subsystem command
	/// </summary>
	internal enum CommandType
	{
		/// <summary>
		/// COMMAND is 0 and each later member takes the next value.
		/// </summary>
		COMMAND = 0,
		QUERY,
		SUBSYSTEMCOMMAND
	}
}
