namespace Match3.Items.Properties
{
	/// <summary>
	/// Interface of element selection
	/// </summary>
	public interface ISelectable
	{
		/// <summary>
		/// Select takes a bool; advice has separate Start and Stop calls.
		/// </summary>
		void Select(bool value);
        void StartAdvice();
        void StopAdvice();
	}
}
