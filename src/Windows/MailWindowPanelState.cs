namespace Windows
{
	/// <summary>
	/// Different states of the mail window panel
	/// </summary>
	public enum MailWindowPanelState
	{
		/// <summary>
		/// In the main state the user can choose the way how to communicate with
		/// developers - via email app or throug the social network (vk)
		/// </summary>
		Default,

		/// <summary>
		/// In this state user can see the loading animation untill the operation is
		/// completed (user logged in vk network and verify the letter from email app)
		/// </summary>
		Executing,

		/// <summary>
		/// This state in case the operation is successfully completed
		/// </summary>
		Success
	}
}
