/*
 * Adds a SubArray extension that copies length elements from index into a new array.
 */
using UnityEngine;

public static class MissingExtensions {
    public static T[] SubArray<T>(this T[] data, int index, int length) {
        T[] result = new T[length];
        System.Array.Copy(data, index, result, 0, length);
        return result;
    }
}
