/*
 * Exposes a renderer object typed only as object, so callers must cast it.
 */
using UnityEngine;

namespace Spine {
	public interface IHasRendererObject {
		object RendererObject { get; }
	}
}
