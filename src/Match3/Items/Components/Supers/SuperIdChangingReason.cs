namespace Match3.Items.Components.Supers
{
    /// <summary>
    /// Причины назначения иду суперфиши.
    /// </summary>
	public enum SuperIdChangingReason
	{
		/// <summary>
		/// Passed with each ISuperable.SetSuperId call; Initialize is the default.
		/// </summary>
		Initialize,
		ChangeInCombination,
        MovesPurchasing
	}
}
