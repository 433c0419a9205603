/*
 * Deactivates its own GameObject on initialization, so it stays hidden until other code switches
 * it back on.
 */
using Utils;

namespace Logic.Modules.StandaloneDummies
{
	public class StandaloneDummiesCamera : MonoBeh
	{
		protected override void Initialize()
		{
			base.Initialize();
			
			gameObject.SetActive(false);
		}
	}
}
