/*
 * Holds a list of named states and GroupingObject components on the same GameObject. Setting State
 * to a listed name stores it and has each group update its nodes' visibility, while an unlisted
 * name only logs an error. AddGroup adds a new GroupingObject and refreshes listUnGroup, the
 * VisualNodes found among the children by GetAllChildren.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.Node
{
	public class Slot : NodeContainer
	{
		[SerializeField]
		List<string> listState = new List<string>();

		[SerializeField]
		string state = string.Empty;
		
		[SerializeField]
		List<GroupingObject> listGroup = new List<GroupingObject>();

		[SerializeField]
		List<VisualNode> listUnGroup = new List<VisualNode>();

		public string State{
			get{
				return state;
			}
			set{
				if(!listState.Contains(value))
				{
					Debug.LogError("Undefined Slot State: " + value);
					return;
				}

				state = value;
				
				// Loops over a copy, so destroyed groups, which Unity compares equal to null, can
				// be dropped from the list in passing.
				foreach(GroupingObject gr in listGroup.ToArray())
				{
					if(gr == null)
					{
						listGroup.Remove(gr);
						continue;
					}
					gr.UpdateVisible(state);
				}
			}
		}

		public void SetState(int index)
		{
			// Throws for an index outside the list.
			State = listState[index];
		}
		
		public void SetState(string name)
		{
			State = name;
		}

		public string[] ListState{
			get{
				return listState.ToArray();
			}
		}

		public void AddState(string state)
		{
			if(!listState.Contains(state))
				listState.Add(state);
		}

		public void UpdateUnGroup()
		{
			listUnGroup.Clear();
			List<GameObject> _listAllChildren = GetAllChildren(transform,false);
			foreach(GameObject _child in _listAllChildren)
			{
				VisualNode node = _child.GetComponent<VisualNode>();
				if(node != null)
					listUnGroup.Add(node);
			}
		}

		public void GetListUnGroup(ref List<VisualNode> un)
		{
			un = listUnGroup;
		}

		public void RemoveState(string state)
		{
			listState.Remove(state);
		}
		
		public string[] ListGroup{
			get{
				List<string> s = new List<string>();
				
				foreach(GroupingObject gr in listGroup)
					s.Add(gr.Name);
				
				return s.ToArray();
			}
		}
		
		public void GetListGroup(ref List<GroupingObject> list)
		{
			list = listGroup;
		}

		public void AddGroup(string group)
		{
			GroupingObject gr = this.gameObject.AddComponent<GroupingObject>();
			gr.Name = group;
			listGroup.Add(gr);

			UpdateUnGroup();
		}

		public void RemoveGroup(string group)
		{
			foreach(GroupingObject gr in listGroup)
			{
				if(gr.Name == group)
				{
					// The break is needed, because removing during foreach would make the next
					// step throw; only the first group with the name is removed.
					listGroup.Remove(gr);
					GameObject.DestroyImmediate(gr);
					break;
				}
			}
		}
	}
}
