/*
 * Static logging entry points that take a message or a delegate, plus an optional context. The
 * integer and float Info overloads turn the number into text and pass it to the string overload.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Mitaro
{
  public class Log
  {
    public static void Info(String message, LogContext context = LogContext.Default)
    {
    }
    public static void Info(Int32 message, LogContext context = LogContext.Default)
    {
      Info(message.ToString(), context);
    }
    public static void Info(Single message, LogContext context = LogContext.Default)
    {
      Info(message.ToString(), context);
    }
    public static void Info(LogActionDelegate action, LogContext context = LogContext.Default)
    {
    }
    public static void Warning(String message)
    {
    }
    public static void Error(String message)
    {
    }
  }
}
