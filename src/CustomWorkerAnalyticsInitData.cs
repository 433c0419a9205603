/// <summary>
/// Plain settings holder passed to the CustomAnalyticsWorker constructor.
/// </summary>
public class CustomWorkerAnalyticsInitData
{
    public string SingleUrl;

    public string PackageUrl;

    public int MaxPackageSize;

    public int SessionDuration;

    public string analyticsID;
}
