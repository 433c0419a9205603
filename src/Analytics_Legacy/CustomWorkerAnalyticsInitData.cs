/*
 * Plain holder for tracker endpoint and batching settings; its constructor sets nothing, so every
 * field starts at its default.
 */
using UnityEngine;

namespace Analytics_Legacy
{
    public class CustomWorkerAnalyticsInitData
    {
        public string SingleUrl;
        public string PackageUrl;
        public int MaxPackageSize;
        public int SessionDuration;

        public CustomWorkerAnalyticsInitData()
        {
        }
    }
}
