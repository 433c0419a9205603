/*
 * Deep-copies an object graph by reflection. Clone starts Copy with a map from each original
 * reference to its copy. Copy returns immutable leaves as they are, clones arrays and fills their
 * elements through CopyElements, and builds other objects field by field. One map serves the whole
 * walk, so a copy is recorded before its children are copied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ObjectCopying
{
    /// <summary>
    /// Deep copy of a [Serializable] object graph (the level editor keeps its history steps and
    /// mirrored edges this way): every object reached through fields is copied, strings and other
    /// immutable values are shared, and an object reached twice is copied once, so the copy keeps
    /// the original's shape. Delegates are shared, not copied.
    /// </summary>
    public static class ObjectCopier
    {
        public static T Clone<T>(this T source)
        {
            return (T) Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static object Copy(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }

            var type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is Delegate ||
                source is Type || source is Pointer)
            {
                return source;
            }

            object copy;
            // Boxed structs are never looked up or stored, so a struct is copied anew each time it
            // is reached.
            if (!type.IsValueType && copies.TryGetValue(source, out copy))
            {
                return copy;
            }

            var array = source as Array;
            if (array != null)
            {
                var arrayCopy = (Array) array.Clone();
                // Recorded before the elements are copied, so an element that refers back to this
                // array gets arrayCopy instead of recursing forever.
                copies[source] = arrayCopy;
                // Array.Clone copied primitive elements by value, but other elements are still
                // shared references.
                if (!type.GetElementType().IsPrimitive)
                {
                    var indices = new int[array.Rank];
                    CopyElements(array, arrayCopy, 0, indices, copies);
                }
                return arrayCopy;
            }

            // No constructor runs, and every field is then set from the source.
            copy = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                copies[source] = copy;
            }
            // DeclaredOnly plus the walk up BaseType reaches base classes' private fields.
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(source), copies));
                }
            }
            return copy;
        }

        private static void CopyElements(Array source, Array copy, int dimension, int[] indices,
            Dictionary<object, object> copies)
        {
            var lower = source.GetLowerBound(dimension);
            var upper = source.GetUpperBound(dimension);
            // For a 2x3 array the walk visits (0,0), (0,1), (0,2), (1,0) and onward, with the last
            // dimension varying fastest.
            for (var i = lower; i <= upper; i++)
            {
                indices[dimension] = i;
                if (dimension < source.Rank - 1)
                {
                    CopyElements(source, copy, dimension + 1, indices, copies);
                }
                else
                {
                    copy.SetValue(Copy(source.GetValue(indices), copies), indices);
                }
            }
        }
    }
}
