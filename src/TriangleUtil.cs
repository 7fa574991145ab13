/*
 * Reverses the winding of a flat triangle index list by reversing the order within each triple, so
 * 0,1,2,3,4,5 becomes 2,1,0,5,4,3. The byte, ushort and uint overloads cast to int and reuse the
 * int version.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;

public static class TriangleUtil {

    public static IEnumerable<int> FlipTriangle(this IEnumerable<byte> src) => src.Select(x => (int)x).FlipTriangle();
    public static IEnumerable<int> FlipTriangle(this IEnumerable<ushort> src) => src.Select(x => (int)x).FlipTriangle();
    public static IEnumerable<int> FlipTriangle(this IEnumerable<uint> src) => src.Select(x => (int)x).FlipTriangle();

    public static IEnumerable<int> FlipTriangle(this IEnumerable<int> src) {
        using var it = src.GetEnumerator();

        while(true) {
            // Any leftover indices that do not make a full triple are dropped.
            if(!it.MoveNext()) yield break;
            var i0 = it.Current;
            if(!it.MoveNext()) yield break;
            var i1 = it.Current;
            if(!it.MoveNext()) yield break;
            var i2 = it.Current;

            yield return i2;
            yield return i1;
            yield return i0;

        }
    }
}
