/*
 * Carries no data. It marks a method, at most once per method.
 */
using ModestTree.Util;

namespace Zenject
{
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false)]
    public class PostInjectAttribute : PreserveAttribute
    {
        public PostInjectAttribute()
        {
        }
    }
}
