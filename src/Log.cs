/*
 * The int and float overloads turn the value into text and forward it, with the same context, to
 * the string overload. The string, delegate, Warning and Error bodies are empty, so no call writes
 * anything.
 */
using Game;

public class Log
{
	public static void Info (string message, LogContext context = LogContext.Default)
	{
	}

	public static void Info (int message, LogContext context = LogContext.Default)
	{
		Info (message.ToString (), context);
	}

    public static void Info(float message, LogContext context = LogContext.Default)
    {
        Info(message.ToString(), context);
    }

	public static void Info (LogActionDelegate action, LogContext context = LogContext.Default)
	{
	}

	public static void Warning (string message)
	{
	}

	public static void Error (string message)
	{
	}
}
