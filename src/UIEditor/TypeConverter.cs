/*
 * Packs Unity value types (Vector2, Vector3, Vector4, Rect, Bounds, Color and Quaternion) into a
 * serializable record that holds the source type and four floats, and unpacks them again.
 * Serialize matches a boxed value's exact type and converts it through an explicit operator.
 * Deserialize reads the stored type and converts back through the matching implicit operator. Any
 * other value passes through both methods unchanged. Each type's components map in order onto x,
 * y, z and w, with unused slots left at zero.
 */
using UnityEngine;
using System;

namespace UIEditor
{
	namespace Act
	{
	    	/// <summary>
	    	/// The stored type decides which conversion Deserialize applies; the floats alone do
	    	/// not identify the value.
	    	/// </summary>
	    	[System.Serializable]
		public class TypeConverter
		{
			/// <summary>
			/// Leaves type null and all floats zero; Deserialize returns such an instance
			/// unchanged, because no type check matches null.
			/// </summary>
			public TypeConverter (){}
			public TypeConverter(System.Type type, float x, float y, float z = 0, float w = 0)
			{
				this.type = type;
				this.x = x;
				this.y = y;
				this.z = z;
				this.w = w;
			}
			public System.Type type;
			public float x;
			public float y;
			public float z;
			public float w;
		
			public static object Deserialize(object value)
			{	
				// Uses an exact type comparison, so subclasses of TypeConverter and non-converter
				// values are returned as they came in.
				if(value != null && value.GetType() == typeof(TypeConverter))
				{	TypeConverter tc = ((TypeConverter)value);
					if(tc.type == typeof(Vector3))
						return (Vector3)tc;
					if(tc.type == typeof(Vector2))
						return (Vector2)tc;
					if(tc.type == typeof(Vector4))
						return (Vector4)tc;
					if(tc.type == typeof(Rect))
						return (Rect)tc;
					if(tc.type == typeof(UnityEngine.Bounds))
						return (Bounds)tc;
					if(tc.type == typeof(Color))
						return (Color)tc;
					if(tc.type == typeof(Quaternion))
						return (Quaternion)tc;
				}
	
				return value;
			}
			
			public static object Serialize(object value)
			{
				// Null passes through as null; any type outside the seven listed, such as int or
				// string, falls through to the final return unchanged.
				if(value == null)
					return null;
				if(value.GetType() == typeof(Vector3))
					return (TypeConverter)((Vector3)value);
				if(value.GetType() == typeof(Vector2))
					return (TypeConverter)((Vector2)value);
				if(value.GetType() == typeof(Vector4))
					return (TypeConverter)((Vector4)value);
				if(value.GetType() == typeof(Rect))
					return (TypeConverter)((Rect)value);
				if(value.GetType() == typeof(Bounds))
					return (TypeConverter)((Bounds)value);
				if(value.GetType() == typeof(Color))
					return (TypeConverter)((Color)value);
				if(value.GetType() == typeof(Quaternion))
					return (TypeConverter)((Quaternion)value);
				
				return value;
			}
			
			public static explicit operator TypeConverter(Vector2 value)
			{
				// z and w take their default of zero, so a Vector2 read back as a Vector3 gets z
				// 0.
				return new TypeConverter(typeof(Vector2), value.x, value.y);
			}
		    
			public static explicit operator TypeConverter(Vector3 value)
			{
				return new TypeConverter(typeof(Vector3), value.x, value.y, value.z);
			}
		    
			public static explicit operator TypeConverter(Vector4 value)
			{
				return new TypeConverter(typeof(Vector4), value.x, value.y, value.z, value.w);
			}
			
			public static explicit operator TypeConverter(Rect value)
			{
				// Width and height go into z and w, e.g. Rect(1, 2, 3, 4) stores x 1, y 2, z 3, w
				// 4, and the Rect operator reads them back the same way.
				return new TypeConverter(typeof(Rect), value.x, value.y, value.width, value.height);
			}
			
			public static explicit operator TypeConverter(Bounds value)
			{
				// Only the x and y of center and size are kept, e.g. center (1, 2, 3) and size (4,
				// 5, 6) store 1, 2, 4, 5 and come back as center (1, 2, 0) and size (4, 5, 0).
				return new TypeConverter(typeof(Bounds), value.center.x, value.center.y, value.size.x, value.size.y);
			}
			
			public static explicit operator TypeConverter(Color value)
			{
				// Red, green, blue and alpha map to x, y, z and w in that order.
				return new TypeConverter(typeof(Color), value.r, value.g, value.b, value.a);
			}
			
			public static explicit operator TypeConverter(Quaternion value)
			{
				// Components are copied as raw values, with no normalization in either direction.
				return new TypeConverter(typeof(Quaternion), value.x, value.y, value.z, value.w);
			}
			
			public static implicit operator Vector2(TypeConverter value)
			{
				return new Vector2(value.x, value.y);
			}
		    
			public static implicit operator Vector3(TypeConverter value)
			{
				return new Vector3(value.x, value.y, value.z);
			}
		    
			public static implicit operator Vector4(TypeConverter value)
			{
				return new Vector4(value.x, value.y, value.z, value.w);
			}
			
			public static implicit operator Rect(TypeConverter value)
			{
				return new Rect(value.x, value.y, value.z, value.w);
			}
			
			public static implicit operator Bounds(TypeConverter value)
			{
				// The Vector2 arguments widen to Vector3 with z set to zero, so both center and
				// size come back flat in z.
				return new Bounds(new Vector2(value.x, value.y), new Vector2(value.z, value.w));
			}
			
			public static implicit operator Color(TypeConverter value)
			{
				return new Color(value.x, value.y, value.z, value.w);
			}
			
			public static implicit operator Quaternion(TypeConverter value)
			{
				return new Quaternion(value.x, value.y, value.z, value.w);
			}
		}
	}
}
