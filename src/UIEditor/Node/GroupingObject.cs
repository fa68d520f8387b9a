/*
 * Holds a named list of VisualNodes and the state names in which they are shown. UpdateVisible
 * writes whether a state is listed into each non-null node's IsVisible; with OnlyOneVisible on,
 * only the first non-null node can be shown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.Node
{
	public class GroupingObject : MonoBehaviour
	{
		[SerializeField]
		private string groupName = string.Empty;

		[SerializeField]
		private List<VisualNode> list = new List<VisualNode>();

		[SerializeField]
		private List<string> listVisibleState = new List<string>();

		[SerializeField]
		private bool onlyOneVisible = false;

		public string Name{
			get{
				return groupName;
			}
			set{
				groupName = value;
			}
		}

		public bool OnlyOneVisible
		{
			get
			{
				return onlyOneVisible;
			}
			set
			{
				onlyOneVisible = value;
			}
		}

		public List<VisualNode> Objects
		{
			get{
				return list;
			}
			set{
				list = value;
			}
		}

		public void GetObjects(ref List<VisualNode> objects)
		{
			objects = list;
		}

		/// <summary>
		/// Refuses a node that is already in the list; the index must already exist, or the indexer
		/// throws.
		/// </summary>
		public bool SetObject(VisualNode ob, int index)
		{
			if(!list.Contains(ob) )
			{
				list[index] = ob;
				return true;
			}

			return false;
		}

		public bool IsVisibleInState( string state )
		{
			return listVisibleState.Contains(state);
		}

		public void AddVisibleState(string state)
		{
			if(!listVisibleState.Contains(state))
			{
				listVisibleState.Add(state);
			}
		}

		public void RemoveVisibleState(string state)
		{
			listVisibleState.Remove(state);
		}

		public void UpdateVisible(string state)
		{
			bool visible = listVisibleState.Contains(state);

			foreach(VisualNode _node in list)
			{
				if(_node != null)
				{
					_node.IsVisible = visible;

					// Example with nodes A, null, B and a listed state: A shows, null is skipped
					// and B is hidden.
					if ( visible && OnlyOneVisible )
						visible = false;
				}
			}
		}
	}
}
