using System;
using System.Collections.Generic;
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
			int cur = 0;
			foreach (VisualNode child in zOrderList)
			{
				// Each child sits 0.1 further along -z than the one before: with the manager at z
				// 0, the third child is at -0.2.
				child.transform.position = new Vector3( child.transform.position.x, child.transform.position.y,  transform.position.z - cur * STEP_ZORDER);

                // The first holder of a Uid keeps it, and later duplicates get a random one.
                if (uidCollision.Contains(child.Uid))
                {
                    child.Uid = Extension.RandomUID();
                    Debug.LogError(string.Concat("Error: Dublicate uid, resolved ", child.name));
                }
                uidCollision.Add(child.Uid);
				cur++;
			}
		}
		
	}
}
