using System;
using Windows.ClearField.Sections;

// The rewrite's members of the clear field window's params (no file of the project held them), written from their
// callers: the bombs and owls mechanics open the window through WindowsManager with the section to show and what to
// do when the player clears the field or cancels (`new ClearFieldWindowParams(SectionId.Bomb, onClear, onCancel)`);
// the sections read SectionId, OnClear and OnCancel. The primary's members of this class stay as they are.
namespace Windows.ClearField
{
	public partial class ClearFieldWindowParams : IWindowParams
	{
		public readonly SectionId SectionId;
		public readonly Action OnClear;
		public readonly Action OnCancel;

		public ClearFieldWindowParams(SectionId sectionId, Action onClear, Action onCancel)
		{
			SectionId = sectionId;
			OnClear = onClear;
			OnCancel = onCancel;
		}
	}
}
