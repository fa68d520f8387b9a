/*
 * Places a VisualNode at a fraction of a reference size. Setting Position stores it and moves
 * localPosition to Position times Size, rounded up, keeping z. While Size is still zero, it is
 * taken as half the parent's calculated size and cached.
 */
using UnityEngine;
using System.Reflection;

namespace UIEditor.Node
{
	[RequireComponent(typeof(VisualNode))]
	public class Relactive : MonoBehaviour,IRelative
	{
		[SerializeField]  [HideInInspector]
		bool _isAllow = false;

		FieldInfo fInfo = null;
		PropertyInfo pInfo = null;
		
		[SerializeField]
		[HideInInspector]
		Vector2 _position = Vector2.zero;
		
		[HideInInspector]
		[SerializeField]
		Vector2 _size = Vector2.zero;
		
		/// <summary>
		/// Walks up the base types until object, checking only each level's own fields, so private
		/// fields of base classes are found.
		/// </summary>
		FieldInfo FindField(System.Type type, string name)
		{
			if (type == null || type == typeof(object)) return null;

			return type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
			                     | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.SetField) ?? FindField(type.BaseType, name);
		}
		
		/// <summary>
		/// Unlike FindField, this looks only at the runtime type's own declared properties.
		/// </summary>
		PropertyInfo FindProperty(object target,string name)
		{
			System.Type type = target.GetType();
			if (type == null || type == typeof(object)) return null;
			
			return type.GetProperty(name,BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
			                        | BindingFlags.NonPublic | BindingFlags.GetProperty | BindingFlags.SetProperty);
		}
	
		void Start()
		{
			fInfo = FindField(typeof(Relactive),"_position");
			pInfo = FindProperty(this,"Position");
		}

		public bool IsAllow{
			get{
				return _isAllow;
			}
			set{
				_isAllow = value;
			}
		}		

		public Vector2 Size
		{
			set
			{
				_size = value;
			}
			get
			{
				if ( _size == Vector2.zero )
				{
					// Needs a parent; a zero result is not cached, so it is recomputed on every
					// read.
					_size = GetComponent<VisualNode>().Parent.GetCalculationSize(true).size * 0.5f;
				}
				return _size;
			}
		}

		public Vector2  Position
		{
			get{
				return _position;
			}
			set
			{
				_position = value;
				
				// The results are rounded up to whole units.
				Vector3 result = new Vector3(Mathf.CeilToInt(_position.x  * Size.x),
				                             Mathf.CeilToInt(_position.y  * Size.y),
				                             transform.localPosition.z); 

				// Example: Position (0.5,-0.25) with Size (101,202) gives 50.5 and -50.5, which
				// are placed at 51 and -50.
				transform.localPosition = result;
			}
		}
		
		void LateUpdate()
		{
		}	
	}
}
