/*
 * Equality and hashing through a supplied IEqualityComparer, matching the two members of the
 * System.Collections interface.
 */
using System.Collections;

namespace Utils
{
    public interface IStructuralEquatable {
        bool Equals(object other, IEqualityComparer comparer);
        int GetHashCode(IEqualityComparer comparer);
    }
}
