// Stand-in for the AppMetrica (Yandex) SDK for Unity (global class AppMetrica). No data leaves the
// machine: every ReportError call is recorded in AppMetrica.ReportedErrors, where a test can read it.
using System.Collections.Generic;

public class AppMetrica
{
    private static readonly AppMetrica _instance = new AppMetrica();

    /// <summary>Every error the game reported as (condition, stack trace), in order (read by tests).</summary>
    public static readonly List<KeyValuePair<string, string>> ReportedErrors = new List<KeyValuePair<string, string>>();

    public static AppMetrica Instance
    {
        get { return _instance; }
    }

    private AppMetrica()
    {
    }

    public void ReportError(string condition, string stackTrace)
    {
        ReportedErrors.Add(new KeyValuePair<string, string>(condition, stackTrace));
    }
}
