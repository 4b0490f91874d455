/*
 * Small extension helpers: reads from SerializationInfo that fall back when a name is missing,
 * in-place swaps and shifts of elements, and index searches over any sequence.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

public static class SerializationInfoExtensions
{
    /// <summary>
    /// Only a SerializationException, as for a missing name, yields false and default(T); an
    /// InvalidCastException from the cast still propagates.
    /// </summary>
    public static bool TryGetValue<T>(this SerializationInfo serializationInfo, string name, out T value)
    {
        try
        {
            value = (T) serializationInfo.GetValue(name, typeof(T));
            return true;
        }
        catch (SerializationException)
        {
            value = default(T);
            return false;
        }
    }

    public static T GetValueOrDefault<T>(this SerializationInfo serializationInfo, string name, T defaultValue)
    {
        try
        {
            return (T) serializationInfo.GetValue(name, typeof(T));
        }
        catch (SerializationException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns the same list so calls can be chained; Switch does the same swap without returning
    /// anything.
    /// </summary>
    public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
        return list;
    }

    public static void Switch<T>(this IList<T> array, int index1, int index2)
    {
        T value = array[index1];
        array[index1] = array[index2];
        array[index2] = value;
    }

    /// <summary>
    /// Moves one element and slides the ones between along. For [a,b,c,d] moving 3 to 1, b and c
    /// copy right to give [a,b,b,c], then d lands at 1, giving [a,d,b,c]; moving 1 to 3 gives
    /// [a,c,d,b].
    /// </summary>
    public static void ShiftElement<T>(this T[] array, int oldIndex, int newIndex)
    {
        if (oldIndex == newIndex)
        {
            return; // No-op
        }
        T tmp = array[oldIndex];
        if (newIndex < oldIndex)
        {
            Array.Copy(array, newIndex, array, newIndex + 1, oldIndex - newIndex);
        }
        else
        {
            Array.Copy(array, oldIndex + 1, array, oldIndex, newIndex - oldIndex);
        }
        array[newIndex] = tmp;
    }

    public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
        if (items == null) throw new ArgumentNullException("items");
        if (predicate == null) throw new ArgumentNullException("predicate");

        // retVal counts enumerated items, so the result is the position in enumeration order, or
        // -1 when nothing matches.
        int retVal = 0;
        foreach (var item in items)
        {
            if (predicate(item)) return retVal;
            retVal++;
        }
        return -1;
    }
    
    // Finds the index of the first item equal to the given item in an enumerable.
    //
    // items - The enumerable to search.
    // item - The item to look for.
    // Returns the index of the first equal item, or -1 if no items match.
    public static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
        return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
    }
}
