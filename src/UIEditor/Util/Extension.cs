/*
 * Static extension helpers with no shared state: 2D ray geometry, parsing the ToString text of
 * Unity types back into values, deep copies through BinaryFormatter, recursive walks over
 * GameObject hierarchies, string trimming, file hashing, and whole-word renaming inside files. A
 * few helpers call each other. Angle uses RaySide for its sign, the Sprite branches of
 * ConverToType and Convert cut the name with RemoveToEnd, and RemoveSpecialCharacters filters
 * through ContainsSpecialCharacters. Shuffle swaps with the list Swap, GetHash formats through
 * ToHex, and RefactorRename calls RefactorReplace once per file. A Vector4 argument packs a ray as
 * start (x, y) and end (z, w).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UIEditor;
using UIEditor.ID;
using UnityEngine;
using BindingFlags = System.Reflection.BindingFlags;
using StackFrame = System.Diagnostics.StackFrame;
using StackTrace = System.Diagnostics.StackTrace;

namespace UIEditor.Util
{
	public static class Extension
	{
		public static float Angle(this Vector2 current, Vector4 origin)
		{
			int side = RaySide(current, origin);
			// Both directions start at the ray's start (x, y), as in the side test: the ray runs to
			// (z, w), and current is a point.
			Vector2 direction = new Vector2(origin.z - origin.x, origin.w - origin.y);
			float angle = Mathf.Rad2Deg * Mathf.Acos(Vector2.Dot(direction.normalized, (current - new Vector2(origin.x, origin.y)).normalized));
			// Acos only gives 0 to 180 degrees, so the right-hand side is mapped to 360 minus
			// that. For a ray from (0,0) to (1,0), the point (0,1) gives 90, and (0,-1) gives side
			// -1 and so 270.
			return (side < 0) ? (360 - angle) : angle;
		}

		public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
		{
			if (val.CompareTo(min) < 0)
				return min;
			if (val.CompareTo(max) > 0)
				return max;
			return val;
		}

		/// <summary>
		/// A non-serializable declared type T or a null source gives default(T). Otherwise the
		/// object graph is written to memory and read back, which gives a deep copy; any object in
		/// the graph that cannot be serialized makes Serialize throw.
		/// </summary>
		public static T Clone<T>(this T source)
		{
			if (!typeof(T).IsSerializable)
				return default(T);
			if (ReferenceEquals(source, null))
				return default(T);
			IFormatter formatter = new BinaryFormatter();
			using (Stream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Seek(0, SeekOrigin.Begin);
				return (T)formatter.Deserialize(stream);
			}
		}

		public static bool Contains(this Bounds bounds, Bounds target)
		{
			// Bounds are axis-aligned boxes, so holding both opposite corners means holding the
			// whole target box.
			return bounds.Contains(target.min) && bounds.Contains(target.max);
		}

		public static bool Contains(this string source, string target, StringComparison comparison)
		{
			return source.IndexOf(target, comparison) >= 0;
		}

		public static bool IsEven(this int value)
		{
			// Tests the lowest bit, which also works for negatives: -3 & 1 is 1, so -3 is odd.
			return (value & 1) == 0;
		}
		/// <summary>
		/// Counts any character other than ASCII letters, digits, '_' and '@' as special, so
		/// non-ASCII letters are special too.
		/// </summary>
		public static bool ContainsSpecialCharacters(this char c)
		{
			if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c=='_' || c=='@')
				return false;

			return true;
		}
		public static bool ContainsType<T>(this List<T> list, Type type)
		{
			foreach(var item in list)
				if(item.GetType()==type)
					return true;
			return false;
		}

		/// <summary>
		/// The checks run in order: null, enum (parsed from the text of the value by name), then
		/// types whose IsSerializable is true through Convert.ChangeType, then text parsing for
		/// UnityEngine types. A serializable type never reaches the Unity branches, and a failed
		/// ChangeType cast is logged and gives null.
		/// </summary>
		public static object ConverToType(this object obj, Type type)
		{
			if (obj == null)
				return null;
			if (type.IsEnum)
			{
				return Enum.Parse(type, obj.ToString());
			}
			if (type.IsSerializable)
			{
				try
				{
					return System.Convert.ChangeType(obj, type);
				}
				catch (InvalidCastException e)
				{
					Debug.LogError("Invalid cast " + e);
				}

				return null;
			}
			if (type.Namespace == "UnityEngine")
			{
				string str = obj.ToString();
				if (type == typeof(Vector2))
				{
					// For "(1.0, 2.0)", the Substring drops the brackets, and the split gives
					// "1.0" and " 2.0"; float.Parse accepts the leading space.
					string[] strs = str.Substring(1, str.Length - 2).Split(',');
					float x = float.Parse(strs[0]);
					float y = float.Parse(strs[1]);
					return new Vector2(x, y);
				}
				if (type == typeof(Vector3))
				{
					string[] strs = str.Substring(1, str.Length - 2).Split(',');
					float x = float.Parse(strs[0]);
					float y = float.Parse(strs[1]);
					float z = float.Parse(strs[2]);
					return new Vector3(x, y, z);
				}

				if (type == typeof(Color))
				{
					// Skips the five-character "RGBA(" prefix and the closing bracket, so the
					// length minus 6 drops six characters in total.
					string[] strs = str.Substring(5, str.Length - 6).Split(',');
					float r = float.Parse(strs[0]);
					float g = float.Parse(strs[1]);
					float b = float.Parse(strs[2]);
					float a = float.Parse(strs[3]);
					return new Color(r, g, b, a);
				}
				if (type == typeof(Rect))
				{
					string[] strs = str.Substring(1, str.Length - 2).Split(',');
					// Each part carries a label such as "x:" or "width:", which is removed before
					// parsing.
					float x = float.Parse(strs[0].Replace("x:", string.Empty));
					float y = float.Parse(strs[1].Replace("y:", string.Empty));
					float width = float.Parse(strs[2].Replace("width:", string.Empty));
					float height = float.Parse(strs[3].Replace("height:", string.Empty));
					return new Rect(x, y, width, height);
				}
				if (type == typeof(Bounds))
				{
					// Bounds text is "Center: (x, y, z), Extents: (x, y, z)".
					string[] strs = str.Replace("Center: (", string.Empty).Replace("Extents: (", string.Empty).Replace(")", string.Empty).Split(',');
					Vector3 center = new Vector3(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]));
					Vector3 extents = new Vector3(float.Parse(strs[3]), float.Parse(strs[4]), float.Parse(strs[5]));
					// The Bounds constructor takes a size, so extents of (1, 2, 3) become a size
					// of (2, 4, 6).
					return new Bounds(center, extents * 2f);
				}
				// Quaternion and Matrix4x4 ignore the text and always give identity.
				if (type == typeof(Quaternion))
				{
					return Quaternion.identity;
				}
				if (type == typeof(Matrix4x4))
				{
					return Matrix4x4.identity;
				}
                if (type == typeof(Sprite))
                {
                    // Only the text before the first space is used as the Resources path, so "Icon
                    // (UnityEngine.Sprite)" loads "Icon".
                    return Resources.Load<Sprite>(str.RemoveToEnd(" "));
                }
                if (type == typeof(Font))
                {
                    // Fonts are looked up under the Font folder inside Resources.
                    return Resources.Load<Font>("Font/" + str.RemoveToEnd(" "));
                }
				// Any other UnityEngine type is logged and falls through to null.
				Debug.LogWarning(string.Format("Unsupported type of modified memeber. {0}", type.Name));
			}

			return null;
		}

		/// <summary>
		/// Dispatches on the full type name and reads the same text formats as ConverToType for a
		/// smaller set of types; Transform and every type not listed give null.
		/// </summary>
		public static object Convert(this string value, Type type)
		{
			switch (type.FullName)
			{
				case "UnityEngine.Vector2":
					string[] v2Str = value.Substring(1, value.Length - 2).Split(',');
					float x = float.Parse(v2Str[0]);
					float y = float.Parse(v2Str[1]);
					return new Vector2(x, y);
				case "UnityEngine.Vector3":
					string[] v3Str = value.Substring(1, value.Length - 2).Split(',');
					float x1 = float.Parse(v3Str[0]);
					float y1 = float.Parse(v3Str[1]);
					float z1 = float.Parse(v3Str[2]);
					return new Vector3(x1, y1, z1);
				case "UnityEngine.Color":
					string[] colorStr = value.Substring(5, value.Length - 6).Split(',');
					float r = float.Parse(colorStr[0]);
					float g = float.Parse(colorStr[1]);
					float b = float.Parse(colorStr[2]);
					float a = float.Parse(colorStr[3]);
					return new Color(r, g, b, a);
				case "UnityEngine.Quaternion":
					return Quaternion.identity;
				case "UnityEngine.Matrix4x4":
					return Matrix4x4.identity;
				case "UnityEngine.Transform":
					return null;

				case "UnityEngine.Sprite":
					return Resources.Load<Sprite>(value.RemoveToEnd(" "));

			}

			Debug.LogWarning(string.Format("Unsupported type of modified memeber. {0}", type.Name));
			return null;
		}

		public static Sprite Copy(this Sprite original)
		{
			// Sprite.pivot is in pixels, while Create takes the 0 to 1 fraction of the rect.
			return Sprite.Create(original.texture, original.rect, new Vector2(original.pivot.x / original.rect.width, original.pivot.y / original.rect.height));
		}

		/// <summary>
		/// Sets the flag on every object of the hierarchy and not only on the root, so each child's
		/// own active flag is overwritten too.
		/// </summary>
		public static void Enable(this GameObject go, bool enable)
		{
			if (go == null)
				return;
			go.SetActive(enable);
			foreach (Transform child in go.transform)
				Enable(child.gameObject, enable);
		}

		/// <summary>
		/// Only objects with a Renderer whose bounds lie wholly inside the box are switched; the
		/// root counts if it has one.
		/// </summary>
		public static void EnableInBounds(this GameObject go, Bounds bounds, bool enable)
		{
			if (go == null)
				return;

			foreach (var element in from child in go.GetComponentsInChildren<Renderer>()
			                        where bounds.Contains(child.GetComponent<Renderer>().bounds)
			                        select child)
				element.gameObject.SetActive(enable);
		}

		public static Color Fade(this Color color, float? alpha = null)
		{
			return new Color(color.r, color.g, color.b, alpha.HasValue ? alpha.Value : color.a);
		}

		/// <summary>
		/// The first renderer's bounds start the result, and each further box is merged by
		/// encapsulating both boxes; with no renderers the result is a zero-size box at the origin.
		/// </summary>
		public static Bounds GetChildrenBounds(this GameObject parent, bool includeInactive = false)
		{
			Bounds? result = null;

			foreach (var childBounds in parent.GetComponentsInChildren<Renderer>(includeInactive).Select(renderer => renderer.bounds))
			{
				if (!result.HasValue)
				{
					result = childBounds;
				}
				else
				{
					var center = (result.Value.center + childBounds.center) * 0.5f;
					var b = new Bounds(center, Vector3.zero);
					b.Encapsulate(result.Value);
					b.Encapsulate(childBounds);
					result = b;
				}
			}
			return result.HasValue ? result.Value : new Bounds(Vector3.zero, Vector3.zero);
		}

		/// <summary>
		/// Matches by "is", so T can be an interface or a base class; the first match wins, and
		/// none gives null.
		/// </summary>
		public static Component GetComponentOfType<T>(this Transform tr)
		{
			foreach (var component in tr.GetComponents(typeof (Component)))
				if (component is T)
					return component;
			return null;
		}

		public static IEnumerable<Component> GetComponentsOfType<T>(this Transform tr)
		{
			foreach (var component in tr.GetComponents(typeof (Component)))
				if (component is T)
					yield return component;
		}

		/// <summary>
		/// NoInlining keeps this method's own frame on the stack, so frame 1 is its caller; if the
		/// method were inlined, frame 1 would be one call further out.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static System.Reflection.MethodBase GetCurrentMethod()
		{
			StackTrace st = new StackTrace();
			StackFrame sf = st.GetFrame(1);
			
			return sf.GetMethod();
		}

		/// <summary>
		/// Gives the MD5 of the file's bytes as 32 lowercase hex characters.
		/// </summary>
		public static string GetHash(string filePath)
		{
			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(filePath))
				{
					return ToHex(md5.ComputeHash(stream));
				}
			}
		}

		/// <summary>
		/// Both paths must be absolute for the Uri constructor. MakeRelativeUri treats the last
		/// segment of fromPath as a file unless it ends with a separator. If the schemes differ,
		/// toPath comes back unchanged, and file results get the platform separator.
		/// </summary>
		public static string GetRelativePath(string fromPath, string toPath)
		{
			if (string.IsNullOrEmpty(fromPath))
				throw new ArgumentNullException("fromPath");
			if (string.IsNullOrEmpty(toPath))
				throw new ArgumentNullException("toPath");

			System.Uri fromUri = new System.Uri(fromPath);
			System.Uri toUri = new System.Uri(toPath);

			if (fromUri.Scheme != toUri.Scheme)
				return toPath;

			System.Uri relativeUri = fromUri.MakeRelativeUri(toUri);
			string relativePath = System.Uri.UnescapeDataString(relativeUri.ToString());

			if (toUri.Scheme.ToUpperInvariant() == "FILE")
			{
				relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
			}

			return relativePath;
		}

		public static bool HasActiveChilds(this GameObject go)
		{
			return go != null && go.GetComponentsInChildren<Renderer>().Any(child => child.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Checks that pos is a valid index from 0 to Count - 1; an empty list makes every pos
		/// false.
		/// </summary>
		public static bool In<T>(this IList<T> val, int pos)
		{
			if (pos < 0 || pos > val.Count - 1)
				return false;
			return true;
		}

		/// <summary>
		/// Turns a length in screen pixels along x into a world distance, measured from screen
		/// point zero through Camera.main.
		/// </summary>
		public static float InWorld(this float value)
		{
			var zero = (Vector2) Camera.main.ScreenToWorldPoint(Vector3.zero);
			var target = (Vector2) Camera.main.ScreenToWorldPoint(new Vector3(value, 0));
			return Vector2.Distance(zero, target);
		}

		/// <summary>
		/// Gives the scalar projection of current on the ray's unit direction, treating current as
		/// a vector and not relative to the ray start: for a ray from (0,0) to (2,0), current (3,4)
		/// gives 3.
		/// </summary>
		public static float Proj(this Vector2 current, Vector4 onto)
		{
			Vector2 src = new Vector2(onto.x, onto.y);
			Vector2 dest = new Vector2(onto.z, onto.w);

			Vector2 ontoNormal = (dest - src).normalized;
			return Vector2.Dot(ontoNormal, current);
		}

		/// <summary>
		/// Six random values from 0 to 32766, each written as four uppercase hex digits, give 24
		/// characters.
		/// </summary>
		public static string RandomUID()
		{
			return string.Format("{0,4:X4}{1,4:X4}{2,4:X4}{3,4:X4}{4,4:X4}{5,4:X4}",
			                     UnityEngine.Random.Range(0, 32767),
			                     UnityEngine.Random.Range(0, 32767),
			                     UnityEngine.Random.Range(0, 32767),
			                     UnityEngine.Random.Range(0, 32767),
			                     UnityEngine.Random.Range(0, 32767),
			                     UnityEngine.Random.Range(0, 32767));
		}

		public static int RaySide(this Vector2 p, Vector4 ray)
		{
			// Uses the sign of the 2D cross product: a point left of the direction gives 1, and a
			// point on the line or to the right gives -1.
			return ((ray.z - ray.x) * (p.y - ray.y) - (ray.w - ray.y) * (p.x - ray.x)) > 0 ? 1 : -1;
		}

		public static void RefactorRename(string oldName, string newName, List<string> relativeFiles)
		{
			foreach (string file in relativeFiles)
			{
				RefactorReplace(file, oldName, newName);
			}
		}

		/// <summary>
		/// Rewrites the whole file in place; oldName is escaped to match literally, while newName
		/// is a Regex replacement string, so '$' in it has a special meaning.
		/// </summary>
		public static void RefactorReplace(string filePath, string oldName, string newName)
		{
			if (!File.Exists(filePath))
			{
				Debug.Log("No such file");
				return;
			}
			// oldName is matched only where no character that is part of a name comes right before
			// or after it; the neighbours are looked at, not taken, so "a a" renames both.
			var reg = System.Text.RegularExpressions.Regex.Replace(
				File.ReadAllText(filePath),
				@"(?<![A-Za-z0-9_@])(?:" + System.Text.RegularExpressions.Regex.Escape(oldName) + @")(?![A-Za-z0-9_@])",
				newName);
			File.WriteAllText(filePath, reg);
		}

		public static Reflection Reflect(this object target)
		{
			return Reflection.For(target);
		}
		/// <summary>
		/// Removes only the first match: "abcabc" without "bc" becomes "aabc".
		/// </summary>
		public static string RemoveOccurance(this string str, string removeStr)
        {
            int n = str.IndexOf(removeStr);
            return n < 0 ? str : str.Remove(n, removeStr.Length);
        }

		public static string RemoveSpecialCharacters(this string name)
		{
			var result = new StringBuilder();
			foreach (var c in name)
			{
				if (!c.ContainsSpecialCharacters())
					result.Append(c);
			}
			
			return result.ToString();
		}
        /// <summary>
        /// Cuts from the first match to the end: "Icon (Sprite)" with " " becomes "Icon"; no match
        /// returns the string unchanged.
        /// </summary>
        public static string RemoveToEnd(this string str, string fromStr)
        {
            int n = str.IndexOf(fromStr);
            return n < 0 ? str : str.Remove(n, str.Length-n);
        }
		
		public static void SetLayer(this GameObject go, int layer)
		{
			if (go == null)
				return;
			go.layer = layer;
			foreach (Transform child in go.transform)
				SetLayer(child.gameObject, layer);
		}

		/// <summary>
		/// Shuffles the given list in place and returns the same instance.
		/// </summary>
		public static IList<T> Shuffle<T>(this IList<T> val)
		{
			// Fisher-Yates order: Range with int bounds excludes the upper one, so i + 1 lets an
			// element stay at position i.
			for (int i = val.Count - 1; i > 0; i--)
				val = val.Swap(UnityEngine.Random.Range(0, i + 1), i);
			return val;
		}

		public static void Swap<T>(this T val, ref T a, ref T b)
		{
			T temp = a;
			a = b;
			b = temp;
		}

		public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
		{
			T tmp = list[indexA];
			list[indexA] = list[indexB];
			list[indexB] = tmp;
			return list;
		}

		/// <summary>
		/// A null object or a non-serializable runtime type gives null; otherwise BinaryFormatter
		/// writes the object to bytes.
		/// </summary>
		public static byte[] ToByteArray(this UnityEngine.Object obj)
		{
			if (obj == null || !obj.GetType().IsSerializable)
				return null;

			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, obj);

			return ms.ToArray();
		}

		/// <summary>
		/// Writes two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff".
		/// </summary>
		public static string ToHex(this byte[] bytes)
		{
			var sb = new StringBuilder(bytes.Length*2);
			foreach (byte b in bytes)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
