/*
 * Extension methods used across the game: nested lists grown as grids, list helpers such as
 * slicing, shifting, shuffling and a merge sort, and 2D geometry on rays stored as Vector4 with
 * (x,y) as start and (z,w) as end. Others trim strings, convert colours to and from hex, and flip
 * coordinates against the screen size from Settings. MergeSort builds on Slice, Shift and Append,
 * and Shuffle builds on the index-based Swap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace Util
{
    public static class Extension
    {
        /// <summary>
        /// Generate new element if index out of range
        /// </summary>
        public static void Add<T>(this List<List<T>> list, int x, int y, T value) where T : new()
        {
            // Grows the outer list until index x exists; AddColumn appends a new inner list sized
            // like list[0], so the outer list must already hold at least one, or this throws.
            while (x >= list.Count)
            {
                AddColumn(list);
            }
            // AddRow appends one element to every inner list, so each call lengthens them all.
            while (y >= list[0].Count)
            {
                AddRow(list);
            }
            list[x][y] = value;
        }

        /// <summary>
        /// Inner lists act as columns, so adding a row appends one new T to every column and keeps
        /// them equal in length.
        /// </summary>
        public static void AddRow<T>(this List<List<T>> list) where T : new()
        {
            foreach (List<T> t in list)
                t.Add(new T());
        }

        public static void AddColumn<T>(this List<List<T>> list)
        {
            List<T> tempList = new List<T>();
            // A new column takes list[0]'s length, so on a grid of two columns with three rows the
            // added column holds three fresh elements.
            for (int i = 0; i < list[0].Count; i++)
                tempList.Add((T) Activator.CreateInstance(typeof (T)));
            list.Add(tempList);
        }

        public static float Angle(this Vector2 current, Vector4 origin)
        {
            int side = current.RaySide(origin);
            // 57.29578 converts radians to degrees; Acos gives 0..180, so this is the unsigned
            // angle between the ray's direction, from (x,y) to (z,w), and current. The dot product
            // of two unit vectors can round past 1, where Acos has no answer, so it is clamped.
            float angle = 57.29578f * Mathf.Acos(Mathf.Clamp(Vector2.Dot(new Vector2(origin.z - origin.x, origin.w - origin.y).normalized, current.normalized), -1f, 1f));
            // An angle of 90 on the side where RaySide gives -1 becomes 270, so results range from
            // 0 to 360.
            return side < 0 ? 360 - angle : angle;
        }

        public static IList<T> Append<T>(this IList<T> list, params IList<T>[] values)
        {
            // Items are added to the given list itself, which is returned for chaining. A
            // fixed-size list such as an array throws on Add.
            foreach (IList<T> v in values)
                foreach (T item in v)
                    list.Add(item);

            return list;
        }

        public static Vector2 Center(this Rect rect)
        {
            return new Vector2(rect.x + rect.width*0.5f,
                rect.y + rect.height*0.5f);
        }

        public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) 
                return min;
            if (val.CompareTo(max) > 0)
                return max;
            return val;
        }

        public static bool ContainsType<T>(this List<T> list, Type type)
        {
            foreach (T t in list)
            {
                if (t.GetType() == type)
                    return true;
            }
            return false;
        }

        public static Color Fade(this Color color, float? alpha = null)
        {
            return new Color(color.r, color.g, color.b, alpha ?? color.a);
        }

        public static Component GetComponentOfType<T>(this Transform tr)
        {
            Component[] components = tr.GetComponents(typeof(Component));
            foreach (Component component in components)
            {
                // The is-test also accepts interfaces and base classes, so T need not be a
                // Component type. The first match in GetComponents order is returned.
                if (component is T)
                    return component;
            }
            return null;
        }

        public static IEnumerable<Component> GetComponentsOfType<T>(this Transform tr)
        {
            Component[] components = tr.GetComponents(typeof(Component));
            foreach (Component component in components)
            {
                if (component is T)
                    yield return component;
            }
        }

        /// <summary>
        /// Проверяет входит ли значение в интервал
        /// </summary>
        public static bool In<T>(this IList<T> val, int pos)
        {
            // True only for 0 to Count - 1, so an empty list gives false for every pos.
            return !(pos < 0 || pos > val.Count - 1);
        }

        /// <summary>
        /// Converts the length from screen units to world's 
        /// </summary>
        public static float InWorld(this float value)
        {
            // The length is the world distance between screen points (0,0) and (value,0) through
            // Camera.main, so it is measured horizontally and depends on that camera's projection.
            Vector2 start = Camera.main.ScreenToWorldPoint(Vector3.zero);
            Vector2 end = Camera.main.ScreenToWorldPoint(new Vector3(value, 0));
            return Vector2.Distance(start, end);
        }

        public static IList<T> MergeSort<T>(this IList<T> list, Func<T, T, bool> comparer)
        {
            int middle = list.Count/2;
            // Lists of zero or one item come back as the same instance, not as a copy.
            if (middle < 1)
            {
                return list;
            }
            // Slices are fixed-size arrays, so they are copied into Lists before Shift can remove
            // from them.
            IList<T> left = new List<T>(Slice(list, 0, middle).MergeSort(comparer));
            IList<T> right = new List<T>(Slice(list, middle).MergeSort(comparer));
            IList<T> result = new List<T>(list.Count);
            while (left.Count > 0 && right.Count > 0)
            {
                // The left head is taken whenever comparer returns true. With (a, b) => a <= b,
                // [3,1,2] splits into [3] and [1,2]; merging takes 1, then 2, and Append adds the
                // leftover 3 to give [1,2,3].
                result.Add(comparer(left[0], right[0]) ? left.Shift() : right.Shift());
            }
            return result.Append(left, right);
        }

        public static float Proj(this Vector2 current, Vector4 onto)
        {
            var rayStart = new Vector2(onto.x, onto.y);
            var rayEnd = new Vector2(onto.z, onto.w);

            var v = (rayEnd - rayStart).normalized;

            // The ray's start only sets the direction, and current is projected as a vector: for a
            // ray from (0,0) to (2,0) and current (3,4), the result is 3.
            return Vector2.Dot(v, current);
        }

        public static int RaySide(this Vector2 p, Vector4 ray)
        {
            // This is the sign of the 2D cross product of the ray direction and p minus the ray
            // start. Points on the counterclockwise side give 1; points on the line or on the
            // other side give -1.
            return (ray.z - ray.x) * (p.y - ray.y) - (ray.w - ray.y) * (p.x - ray.x) > 0 ? 1 : -1;
        }

        /// <summary>
        /// Delete selected pattern in string
        /// </summary>
        public static string RemoveOccurance(this string str, string removeStr)
        {
            int index = str.IndexOf(removeStr);
            // Only the first occurrence is removed: "a-b-c" with "-" gives "ab-c".
            return index < 0 ? str : str.Remove(index, removeStr.Length);
        }

        /// <summary>
        /// Removes from pattern
        /// </summary>
        public static string RemoveToEnd(this string str, string fromStr)
        {
            int index = str.IndexOf(fromStr);
            // "icon@2x" with "@" gives "icon". Without a match the string is returned unchanged.
            return index < 0 ? str : str.Remove(index, str.Length - index);
        }

        public static T Shift<T>(this IList<T> list)
        {
            T obj = list[0];
            // Remove takes the first element equal to obj, which is the one at index 0, and shifts
            // the rest down.
            list.Remove(obj);
            return obj;
        }

        public static IList<T> Shuffle<T>(this IList<T> val)
        {
            // Random.Range(int, int) excludes the upper bound, so i + 1 lets j equal i and an item
            // may stay in place.
            for (int i = val.Count - 1; i > 0; i--)
                val = val.Swap(UnityEngine.Random.Range(0, i + 1), i);

            return val;
        }

        public static IList<T> Slice<T>(this IList<T> list, int start)
        {
            return list.Slice(start, list.Count);
        }

        public static IList<T> Slice<T>(this IList<T> list, int start, int end)
        {
            // end is exclusive, and the result is a new array, so changes to it don't reach the
            // source list.
            var temp = new T[end - start];
            for (int i = start, j = 0; i < end; i++, j++)
            {
                temp[j] = list[i];
            }
            return temp;
        }

        public static void Swap<T>(this T val, ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }

        public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
        {
            T obj = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = obj;
            return list;
        }

        public static byte[] ToByteArray(this UnityEngine.Object obj)
        {
            if (obj == null) return null;
            if (!obj.GetType().IsSerializable) return null;
            var bf = new BinaryFormatter();
            var ms = new MemoryStream();
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }

        public static Color SetFromHex(this Color value, string hex)
        {
            // hex must hold at least eight digits in RRGGBBAA order with no leading sign.
            // "FF000080" gives r 1, g 0, b 0 and a 128/255, about 0.5.
            value.r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber)/255f;
            value.g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber)/255f;
            value.b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber)/255f;
            value.a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber)/255f;
            // Color is a struct, so only the returned copy carries the new channels; the variable
            // the method was called on is unchanged.
            return value;
        }

        public static string ToHex(this Color color)
        {
            // The conversion to Color32 scales each channel to 0..255, and X2 writes two uppercase
            // hex digits per channel, in the same RRGGBBAA order that SetFromHex reads.
            Color32 tesColor = color;
            string hex = ((tesColor.r.ToString("X2"))
                + (tesColor.g.ToString("X2"))
                + (tesColor.b.ToString("X2"))
                + (tesColor.a.ToString("X2")));
            return hex;
        }

        public static Vector2[] ToVector(this Point[] points)
        {
            var outVector = new Vector2[points.Length];

            for (int i=0;i<outVector.Length;i++)
                outVector[i] = points[i].Vector2;

            return outVector;
        }

        public static Rect Upside(this Rect val)
        {
            // Mirrors y against the screen height: with a height of 600, a rect at y 100 with
            // height 50 moves to y 450.
            return new Rect(val.x, Settings.Screen.y - val.y - val.height, val.width, val.height);
        }

        public static Vector2 Upside(this Vector2 val)
        {
            return new Vector2(val.x, Settings.Screen.y - val.y);
        }
    }
}
