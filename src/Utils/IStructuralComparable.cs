/*
 * Compares to another object through a supplied IComparer, with the same member as
 * System.Collections' interface of this name.
 */
using System;
using System.Collections;

namespace Utils
{
    public interface IStructuralComparable {
        int CompareTo(Object other, IComparer comparer);
    }
}
