namespace Processing
{
	/// <summary>
	/// Severity of a log entry; the values double as the log viewer's filter index, lowest first.
	/// </summary>
	public enum LogLevel
	{
		Basic,
		Medium,
		ERROR
	}

	/// <summary>
	/// The part of a file's path that a task's Containing text is looked for in.
	/// </summary>
	public enum Location
	{
		FileName,
		FolderName,
		Both
	}

	/// <summary>
	/// How a task's Containing text is read.
	/// </summary>
	public enum InterpretAs
	{
		Text,
		Wildcard,
		Regex
	}

	/// <summary>
	/// What a task does with the files it takes.
	/// </summary>
	public enum FileAction
	{
		Move,
		Copy,
		Delete
	}
}
