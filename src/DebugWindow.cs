/*
 * Collects Unity log messages from any thread into static lists and draws them as an on-screen
 * overlay with immediate-mode GUI. A corner button opens the window. A row of filter buttons
 * rebuilds the shown list from the full history for one log category, and "All" restores it. The
 * lists and the filter type are static and guarded by one lock shared by the log callback and
 * OnGUI. TLogRecord sorts each message into a category and splits errors into critical and timeout
 * by their text prefix.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System;
using System.Linq;

public class DebugWindow : MonoBehaviour
{
	private static DebugWindow _instance = null;
	public Texture2D Background;
	private int _buttonSize;
	public static DebugWindow instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DebugWindow();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Static, so visibility is shared by every DebugWindow instance.
	/// </summary>
	private static bool isVisible;

	private static Vector2 debugScrollPosition = Vector2.zero;
	private static int FilteredLogsType = -1;
	private static object lockObj = new object();
	/// <summary>
	/// log keeps the full history. allLogs is what the window draws: either a copy of log or a
	/// filtered subset.
	/// </summary>
	private static List<TLogRecord> log = new List<TLogRecord>();
	private static List<TLogRecord> allLogs = new List<TLogRecord>();

	private void Awake()
	{
		// With the threaded callback, AddLog can run off the main thread, which is why every list
		// access takes lockObj.
		Application.RegisterLogCallbackThreaded(AddLog);
	}

	public static void AddLog(string condition, string stacktrace, LogType type)
	{
		TLogRecord l = new TLogRecord(condition, stacktrace, type);
		// The category is set in the constructor before the timestamp is prefixed, so the critical
		// and timeout markers still match at the start of the text.
		l.condition = DateTime.Now.ToString("hh:mm:ss") + ": " + condition;

		lock (lockObj)
		{
			allLogs.Add(l);
			log.Add(l);
		}
	}

	private void Start()
	{
		if (Background == null)
		{
			Background = new Texture2D(800, 600, TextureFormat.RGBA32, false);
		}
		// The button size is a ninth of the screen width, for example 120 px at 1080 px. The row
		// of eight top buttons starting at one button width therefore ends exactly at the screen
		// edge.
		_buttonSize = Screen.width / 9;
	}

	public void OnGUI()
	{
		if (!isVisible)
		{
			// The corner button is drawn only while the window is hidden. The X button in the
			// filter row hides it again.
			if (GUI.Button(new Rect(Screen.width - _buttonSize, 0, _buttonSize, _buttonSize), "log"))
			{
				if (isVisible)
				{
					HideWindow();
				}
				else
				{
					ShowWindow();
				}
			}
		}

		if (isVisible)
		{
			// The panel is inset by one button width on each side and starts below the filter row,
			// which sits at y = _buttonSize.
			Rect position = new Rect(_buttonSize, _buttonSize * 2, Screen.width - _buttonSize * 2, Screen.height - _buttonSize * 2);
			GUI.DrawTexture(position, Background);
			GUI.Box(position, string.Empty);

			int pos = _buttonSize;

			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Critical"))
			{
				OnPressCriticalFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Except"))
			{
				OnPressExceptionFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Timeout"))
			{
				OnPressTimeoutFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Error"))
			{
				OnPressErrorFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Warning"))
			{
				OnPressWarningFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "Log"))
			{
				OnPressLogFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "All"))
			{
				OnPressAllFilterButton(null);
			}

			pos += _buttonSize;
			if (GUI.Button(new Rect(pos, _buttonSize, _buttonSize, _buttonSize), "X"))
			{
				HideWindow();
			}

			GUILayout.BeginArea(new Rect(_buttonSize, _buttonSize * 2, Screen.width - _buttonSize * 2, Screen.height - _buttonSize * 2), string.Empty);
			debugScrollPosition = GUILayout.BeginScrollView(debugScrollPosition);

			// WriteToConsole changes GUI.color for each entry, so the colour is saved here and
			// restored after the list.
			Color guiCol = GUI.color;
			lock (lockObj)
			{
				// Entries are drawn newest first, at most 501 of them. With 1000 entries, indices
				// 999 down to 499 are drawn. With none, startPos is -1 and the loop does not run.
				int startPos = allLogs.Count - 1;
				int endPos = Mathf.Max(startPos - 500, 0);

				SelectLogsAndWrite(startPos, endPos);
			}

			GUI.color = guiCol;
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}

	private static void SelectLogsAndWrite(int startPos, int endPos)
	{
		for (int i = startPos; i >= endPos; i--)
		{
			// The range is taken from allLogs.Count; indices past its end are skipped.
			if (allLogs.Count > 0 && (allLogs.Count > i))
			{
				// After a filter is applied, AddLog still appends every type to allLogs, so the
				// type is checked again here.
				if (FilteredLogsType == -1)
				{
					WriteToConsole(i);
				}
				else if ((int) allLogs[i].logType == FilteredLogsType)
				{
					WriteToConsole(i);
				}
			}
		}
	}

	private static void WriteToConsole(int logIndex)
	{
		// TextColorBuyLogsType returns green only for a null record. Every log type, listed or
		// not, gets white.
		GUI.color = TextColorBuyLogsType(allLogs[logIndex]);
		GUILayout.Label(
			allLogs[logIndex].condition + " \n" + "{" + allLogs[logIndex].stacktrace.TrimEnd() + "}");
	}

	private static Color TextColorBuyLogsType(TLogRecord tLogRecord)
	{
		Color color = Color.green;

		if (tLogRecord == null)
			return color;
		switch (tLogRecord.logType)
		{
			case TLogType.Warning:
				color = Color.white;
				break;
			case TLogType.Error:
				color = Color.white;
				break;
			case TLogType.Critical:
				color = Color.white;
				break;
			case TLogType.Exception:
				color = Color.white;
				break;
			case TLogType.Log:
				color = Color.white;
				break;
			default:
				color = Color.white;
				break;
		}

		return color;
	}

	public void OnPressLogFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Log);
	}


	public void OnPressWarningFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Warning);
	}


	public void OnPressErrorFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Error);
	}

	public void OnPressExceptionFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Exception);
	}

	public void OnPressCriticalFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Critical);
	}

	public void OnPressTimeoutFilterButton(object control)
	{
		SelectLogsByFilter(TLogType.Timeout);
	}

	public void OnPressAllFilterButton(object control)
	{
		CancelFiltration();
	}

	private void SelectLogsByFilter(TLogType type)
	{
		lock (lockObj)
		{
			// The list is rebuilt from the full history, so switching between filters never drops
			// entries.
			allLogs = (from x in log where x.logType == type select x).ToList();

			FilteredLogsType = (int) type;
		}
	}

	private void CancelFiltration()
	{
		lock (lockObj)
		{
			// A copy is needed because AddLog appends to both lists. If both fields held the same
			// list, each record would be added twice.
			allLogs = (from x in log select x).ToList();

			FilteredLogsType = -1;
		}
	}

	public static void ShowWindow()
	{
		isVisible = true;
	}

	public static void HideWindow()
	{
		isVisible = false;
	}
}

public class TLogRecord
{
	public TLogType logType;
	public string condition;
	public string stacktrace;
	public LogType debugType;
	public int count = 1;
	public static string criticalErrorMarker = "Critical : ";
	public static string timeoutErrorMarker = "Timeout : ";

	public TLogRecord(string condition, string stacktrace, LogType debugType)
	{
		logType = LogTypeToTLogType(debugType, condition);
		this.condition = condition;
		this.stacktrace = stacktrace;
		this.debugType = debugType;
	}

	public TLogRecord()
	{
	}

	/// <summary>
	/// Error messages are checked for the critical marker first, then the timeout marker. For
	/// example, "Timeout : server" logged as an error becomes Timeout. LogType values not listed
	/// here map to Critical.
	/// </summary>
	public static TLogType LogTypeToTLogType(LogType lt, string condition)
	{
		switch (lt)
		{
			case LogType.Assert:
				return TLogType.Assert;
			case LogType.Error:
				if (condition.StartsWith(criticalErrorMarker))
				{
					return TLogType.Critical;
				}

				if (condition.StartsWith(timeoutErrorMarker))
				{
					return TLogType.Timeout;
				}

				return TLogType.Error;
			case LogType.Exception:
				return TLogType.Exception;
			case LogType.Log:
				return TLogType.Log;
			case LogType.Warning:
				return TLogType.Warning;
			default:
				return TLogType.Critical;
		}
	}
}
