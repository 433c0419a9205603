/*
 * Keeps the TutorialWindowParams passed at initialization and invokes their callback, if set, just
 * before the base close logic runs.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Tutorial
{
	public class TutorialWindow : BaseWindow
	{
		private TutorialWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			this._params = @params as TutorialWindowParams;
		}

		public override void OnClose() {
			if (this._params.Callback != null)
				this._params.Callback();
			
			base.OnClose();
		}
    }
}
