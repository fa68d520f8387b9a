using UIEditor.Util;
using UnityEngine;

namespace UIEditor
{
	/// <summary>
	/// Follows a path of fields and properties through objects, as the debug overlay shows them.
	/// </summary>
	public static class PropertyResolver
	{
		/// <summary>
		/// Each dotted step is a field or property of the value before it, so "Transform.localPosition"
		/// on a GameObject is its transform's local position: on a GameObject a step that is no
		/// member of it names one of its components by type name. Null when a step finds nothing.
		/// </summary>
		public static object GetPropertyValueFromString(object target, string propertyPath)
		{
			object current = target;
			foreach (string step in propertyPath.Split('.'))
			{
				if (current == null)
				{
					return null;
				}
				Reflection member = Reflection.For(current).FieldOrProperty(step);
				if (member.CurrentMemberInfo != null)
				{
					current = member.GetValue();
				}
				else if (current is GameObject)
				{
					current = ((GameObject)current).GetComponent(step);
				}
				else
				{
					return null;
				}
			}
			return current;
		}
	}
}
