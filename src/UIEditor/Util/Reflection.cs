using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UIEditor.Util
{
	/// <summary>
	/// Reads and sets one field or property of an object by name. Each For gives a new instance, so
	/// instances can serve as dictionary keys for the members they point at.
	/// </summary>
	public class Reflection
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly object _target;
		private string _name;
		private MemberInfo _member;

		private Reflection(object target)
		{
			_target = target;
		}

		public static Reflection For(object target)
		{
			return new Reflection(target);
		}

		/// <summary>
		/// The field or property found by the last FieldOrProperty, or null if it found none.
		/// </summary>
		public MemberInfo CurrentMemberInfo
		{
			get { return _member; }
		}

		/// <summary>
		/// Points at the field or property of that name, public or not, the most derived one first.
		/// </summary>
		public Reflection FieldOrProperty(string name)
		{
			_name = name;
			_member = null;
			for (Type t = _target.GetType(); t != null && _member == null; t = t.BaseType)
			{
				_member = (MemberInfo)t.GetField(name, Members)
					?? t.GetProperties(Members).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
			}
			return this;
		}

		public object GetValue()
		{
			if (_member is FieldInfo)
			{
				return ((FieldInfo)_member).GetValue(_target);
			}
			if (_member is PropertyInfo)
			{
				return ((PropertyInfo)_member).GetValue(_target, null);
			}
			throw new MissingMemberException(_target.GetType().Name, _name);
		}

		/// <summary>
		/// False, and nothing set, when there is no such member, it cannot be written, or the value
		/// is not of its type.
		/// </summary>
		public bool TrySetValue(object value)
		{
			FieldInfo field = _member as FieldInfo;
			PropertyInfo property = _member as PropertyInfo;
			Type type;
			if (field != null && !field.IsInitOnly && !field.IsLiteral)
			{
				type = field.FieldType;
			}
			else if (property != null && property.CanWrite)
			{
				type = property.PropertyType;
			}
			else
			{
				return false;
			}
			if (value == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(value))
			{
				return false;
			}
			if (field != null)
			{
				field.SetValue(_target, value);
			}
			else
			{
				property.SetValue(_target, value, null);
			}
			return true;
		}

		/// <summary>
		/// The public instance properties that can be both read and written back, without indexers.
		/// </summary>
		public static IEnumerable<PropertyInfo> FindProperties(object target)
		{
			return target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
				.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
		}
	}
}
