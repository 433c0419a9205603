namespace Match3.Tasks.FlyingTasks
{
	/// <summary>
	/// Виды полетящих элементов.
	/// </summary>
	public enum FlyingTaskType
	{
		/// <summary>
		/// Classic is value 0 and therefore the default flying type.
		/// </summary>
		Classic,
		Treasure
	}
}
