/*
 * Spine mix direction: In (0) or Out (1).
 */
namespace Spine {
	public enum MixDirection { In, Out }
}
