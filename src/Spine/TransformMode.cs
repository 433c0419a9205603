/*
 * Flag bits: OnlyTranslation (7) combines NoRotationOrReflection (1) with NoScaleOrReflection (6).
 */
using System;

namespace Spine {
	[Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		/// <summary>
		/// 6 is NoScale (2) plus bit 4, which has no name of its own.
		/// </summary>
		NoScaleOrReflection = 6
	}
}
