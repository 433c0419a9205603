/*
 * Three Spine mix poses, with Setup as 0 and the default.
 */
namespace Spine {
	public enum MixPose { Setup, Current, CurrentLayered }
}
