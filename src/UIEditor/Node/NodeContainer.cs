/*
 * Makes a container node that routes touches to its touchable children and orders child nodes by
 * ZOrder. TouchBegan offers the touch to each touchable child in turn and remembers the first that
 * accepts it. Later move, end and cancel calls go to that child only, and end or cancel releases
 * it. FindChild splits the child nodes into touchable components and plain objects. The static
 * helpers walk the transform tree so that children with negative ZOrder come before their parent
 * and the rest after.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.Node
{
	public class NodeContainer : VisualNode, ITouchable
	{
		/// <summary>
		/// Signature used for button and checkbox callbacks; it receives the node that fired.
		/// </summary>
		public delegate void functionDelegate (ICall bb);
		public delegate void sortingFunc(Transform t, int i);
		
		#region Interface ITouchable
		
		[SerializeField]
		private bool haveBoundTouch = false;
		[SerializeField]
		protected Bounds boundTouch = new Bounds (Vector2.zero, Vector2.zero);
		[SerializeField]
		private bool isTouchable = true;
		
		[SerializeField]
		protected List<MonoBehaviour> childTouch = new List<MonoBehaviour> ();
		[SerializeField]
		protected List<GameObject> childAny = new List<GameObject> ();
		/// <summary>
		/// The child that accepted the current touch, kept from TouchBegan until TouchEnd or
		/// TouchCancel.
		/// </summary>
		protected ITouchable _currentTouchChild = null;

		public ITouchable CurrentTouchChild{
			get  { return _currentTouchChild;}
		}

		public bool HaveBoundTouch {
			get { return haveBoundTouch;}
			set { haveBoundTouch = value;}
		}
		public bool IsTouchable {
			get { return isTouchable;}
			set {isTouchable = value;}
		}
		public Bounds BoundTouch{
			get {return boundTouch;}
			set {boundTouch = value;}
		}
		
		
		/// <summary>
		/// The point is compared with boundTouch as given, without subtracting the transform
		/// position as ButtonBase does.
		/// </summary>
		public virtual bool IsPointInBound (Vector2 point)
		{
			return boundTouch.Contains (point);
		}
		
		public Bounds GetTouchableBound ()
		{
			return new Bounds (boundTouch.center, boundTouch.size);
		}
		
		public virtual bool TouchBegan (Vector2 touchPoint)
		{
			if (IsTouchable && IsVisible) {
				// Without a bound the children are tested wherever the touch lands; the first
				// child in childTouch order that accepts wins, and later children are not asked.
				if ( IsPointInBound (touchPoint) || !HaveBoundTouch )
				foreach (ITouchable element in childTouch) {
					if (element != null && element.TouchBegan (touchPoint)) {
						_currentTouchChild = element;
						return true;
					}
				}
			}
			return false;
		}
		
		public virtual bool TouchMove (Vector2 touchPoint)
		{
			if (_currentTouchChild == null) {
				return false;
			}
			if (_currentTouchChild.TouchMove (touchPoint)) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// The captured child is cleared after forwarding, so a second end without a new began does
		/// nothing.
		/// </summary>
		public virtual void TouchEnd (Vector2 touchPoint)
		{
			if (_currentTouchChild == null) {
				return;
			}
			_currentTouchChild.TouchEnd (touchPoint);
			_currentTouchChild = null;
		}
		
		public virtual void TouchCancel (Vector2 touchPoint)
		{
			if (_currentTouchChild == null) {
				return;
			}
			_currentTouchChild.TouchCancel (touchPoint);
			_currentTouchChild = null;
		}


		#endregion

		#region Store elements

		/// <summary>
		/// A child node may add several components if more than one implements ITouchable, and a
		/// node with none goes to childAny instead.
		/// </summary>
		protected override void FindChild ()
		{
			base.FindChild ();
			childTouch.Clear ();
			childAny.Clear ();

			foreach (VisualNode element in _childVisual) {
				bool find = false;
				foreach (MonoBehaviour mono in element.gameObject.GetComponents(typeof(MonoBehaviour))) {
					if (mono is ITouchable) {
						childTouch.Add (mono);
						find = true;
					}
				}
				if (!find) {
					childAny.Add (element.gameObject);
				}
			}
		}

		/// <summary>
		/// With fullHierarchy each child's descendants are inserted at the front of the list:
		/// children A (with child A1) and B (with child B1) give [B1, A1, A, B].
		/// </summary>
		public static List<GameObject> GetAllChildren (Transform t, bool fullHierarchy = false)
		{
			List<GameObject> l = new List<GameObject> ();
			foreach (Transform th in t) {
				l.Add (th.gameObject);
				if (fullHierarchy) {
					l.InsertRange (0, GetAllChildren (th, fullHierarchy));
				}
			}
			return l;
		}

		/// <summary>
		/// Children are sorted by ZOrder. Negative ones are numbered first, then t, then the rest,
		/// and index grows before each step. With index 0, children a (ZOrder -1) and b (ZOrder 0),
		/// and no grandchildren, a gets 1, t gets 2 and b gets 3. List.Sort is not stable, so
		/// children with equal ZOrder may come in any order.
		/// </summary>
		public static void SortingChildren (Transform t, ref int index, sortingFunc sFunc)
		{
			List<GameObject> children = GetAllChildren (t, false);
			if (children != null && children.Count > 0) {
				List<VisualNode> l = new List<VisualNode>();
				foreach (GameObject child in children) {
					VisualNode vn = child.GetComponent<VisualNode>();
					if (vn != null){
						l.Add(vn);
					}
				}
				l.Sort((VisualNode x,VisualNode y) =>{
					if (x.ZOrder == y.ZOrder){
						return 0;
					} else if (x.ZOrder < y.ZOrder){
						return -1;
					}
					return 1;});
				int i;
				for (i = 0; i < l.Count; i++) {
					if (l[i].ZOrder < 0) {
						index++;
						SortingChildren(l[i].transform, ref index, sFunc);
					} else {
						break;
					}
				}
				index++;
				sFunc(t, index);
				for ( ; i < l.Count; i++) {
					index++;
					SortingChildren(l[i].transform, ref index, sFunc);
				}
			} else {
				sFunc(t, index);
			}
		}

		// there is a sorted list of these elements and their children

		public static List<VisualNode> SortChildrenList (Transform t)
		{
			List<GameObject> children = GetAllChildren (t, false);
			VisualNode root = t.GetComponent<VisualNode>();
			List<VisualNode> sortedList = new List<VisualNode>();
			if (children != null && children.Count > 0) {
				List<VisualNode> l = new List<VisualNode> ();
				foreach (GameObject child in children) {
					VisualNode vn = child.GetComponent<VisualNode> ();
					if (vn != null) {
						l.Add (vn);
					}
				}
				l.Sort ((VisualNode x, VisualNode y) => {
					if (x.ZOrder == y.ZOrder) {
						return 0;
					} else if (x.ZOrder < y.ZOrder) {
						return -1;
					}
					return 1;
				});
				int i;
				for (i = 0; i < l.Count; i++) {
					if (l [i].ZOrder < 0) {
						sortedList.InsertRange(sortedList.Count, SortChildrenList(l [i].transform));
					} else {
						break;
					}
				}
				if (root != null) {
					sortedList.Add (root);
				}
				for (; i < l.Count; i++) {
					sortedList.InsertRange(sortedList.Count, SortChildrenList(l[i].transform));
				}
			}  else if (root != null) {
				sortedList.Add (root);
			}
			return sortedList;
		}


		#endregion

		protected override void OnDrawGizmosSelected ()
		{
			base.OnDrawGizmosSelected ();
			// Drawn only when a bound is in use, placed at the bound center shifted by the
			// transform position.
			if (HaveBoundTouch && IsVisible) {
				Gizmos.color = Color.white;
				Gizmos.DrawWireCube (boundTouch.center + transform.position, boundTouch.size);
			}
		}
	}
}
