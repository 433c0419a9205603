/*
 * Holds an optional callback and runs it before the base close logic when the tutorial window
 * closes.
 */
using UnityEngine;

namespace Windows
{
	public class TutorialWindow : BaseWindow
	{
		private TutorialWindowParams _params;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			_params = @params as TutorialWindowParams;
		}

		public override void OnClose()
		{
			if (_params.Callback != null)
			{
				_params.Callback();
			}

			base.OnClose();
		}
	}
}
