using System.Collections.Generic;

namespace Match3.ControlsLocking
{
    /// <summary>
    /// The player's controls on the field are locked while any source holds a lock: items
    /// moving, damage, mechanics, bonuses, the scene's animations. A source adds its lock once
    /// and takes it away once.
    /// </summary>
    public static class ControlsLocker
    {
        private static readonly HashSet<ControlsLockSource> _sources = new HashSet<ControlsLockSource>();

        public static bool IsLocked()
        {
            return _sources.Count > 0;
        }

        public static void AddLockSource(ControlsLockSource source)
        {
            _sources.Add(source);
        }

        public static void RemoveLockSource(ControlsLockSource source)
        {
            _sources.Remove(source);
        }
    }
}
