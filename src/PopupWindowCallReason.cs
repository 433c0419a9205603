/// <summary>
/// Five popup triggers, from app start (0) to button click (4).
/// </summary>
public enum PopupWindowCallReason
{
	AppStart,
	Unpause,
	AfterLevel,
	LevelClick,
	ButtonClick
}
