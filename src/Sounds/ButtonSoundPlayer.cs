/*
 * Plays the button-click sound each time the tk2dUIItem on the same object is clicked. It
 * subscribes in Initialize and unsubscribes in Dispose.
 */
using System;
using Utils;

namespace Sounds
{
	public class ButtonSoundPlayer : MonoBeh
	{
		private tk2dUIItem _uiItem;
		
		protected override void Initialize()
		{
			base.Initialize();

			_uiItem = GetComponent<tk2dUIItem>();
			if (_uiItem == null)
			{
				// A missing tk2dUIItem throws at once, naming the object.
				throw new Exception($"button sounds player cant find ui item on gameobject {gameObject.name}");
			}

			_uiItem.OnClick += OnClick;
		}

		protected override void Dispose()
		{
			base.Dispose();
			
			_uiItem.OnClick -= OnClick;
		}

		private void OnClick()
		{
			SoundsPlayer.Play(SoundId.ButtonClick);
		}
	}
}
