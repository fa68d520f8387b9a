using System;
using System.Collections.Generic;
using System.Linq;
using UIEditor.ID;
using UIEditor.IO;
using UIEditor.Util;
using UIEditor.Node;

using UIEditor.Act;

using UnityEngine;

namespace UIEditor.Core
{
	public class VisualNodeManager : MonoBehaviour 
	{		
		const float STEP_ZORDER = 0.1f;

		[SerializeField] protected List<VisualNode> zOrderList;
		public List<VisualNode> ZOrderList
		{
			get { return zOrderList; }
			set { zOrderList = value; }
		}

		public void ReSortZOrder()
		{
			if ( zOrderList == null  )
			{
				zOrderList = new List<VisualNode>();
			}
			zOrderList.Clear();
			
			zOrderList = NodeContainer.SortChildrenList(transform);
			
			List<string> uidCollision = new List<string>();
			// Each child sits 0.1 further along -z than the one before: with the manager at z 0, the
			// third child is at -0.2. Parents are placed first, since placing a parent moves its
			// children, and a child of negative ZOrder comes before its parent in the list.
			foreach (VisualNode child in zOrderList.OrderBy(n => { int depth = 0; for (Transform t = n.transform; t.parent != null; t = t.parent) depth++; return depth; }))
			{
				child.transform.position = new Vector3( child.transform.position.x, child.transform.position.y,  transform.position.z - zOrderList.IndexOf(child) * STEP_ZORDER);
			}
			foreach (VisualNode child in zOrderList)
			{
                // The first holder of a Uid keeps it, and later duplicates get a random one.
                if (uidCollision.Contains(child.Uid))
                {
                    child.Uid = Extension.RandomUID();
                    Debug.LogError(string.Concat("Error: Dublicate uid, resolved ", child.name));
                }
                uidCollision.Add(child.Uid);
			}
		}
		
	}
}
