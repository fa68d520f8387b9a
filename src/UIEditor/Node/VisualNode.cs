/*
 * The base node of the UI tree. Each node keeps a list of the VisualNode components found on its
 * child objects, which it searches by Id and refreshes through FindChild after each add, remove or
 * clone. Awake runs Initialize, which hooks visibility changes to ChangeVisible unless an
 * AnimationNode is present, and instantiates the listed prefabs as children. Setting IsVisible
 * calls the visibility handler, or ChangeVisible when there is none; by default this activates or
 * deactivates the GameObject. GetCalculationSize merges the renderer bounds of the node and its
 * child nodes.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;
using UIEditor.Core;
using UIEditor.Tools;
using UIEditor.Util;

namespace UIEditor.Node
{
	public class VisualNode : MonoBehaviour,IStorage
	{
		#region define variant //////////////////////////////
		public delegate void EventVisible (bool enable);
		[SerializeField]
		[HideInInspector]
		int zOrder;
		
		/// <summary>
		/// The cached parent node, refreshed by Parent when the transform's parent changes.
		/// </summary>
		VisualNode _parent;
		
		[HideInInspector]
		[SerializeField]
		bool isVisible = true;	
		[HideInInspector]
		[SerializeField]
		string id = string.Empty;
		[SerializeField]
		[HideInInspector]
		string uid = string.Empty;
		
		/// <summary>
		/// FindChild refills this list. Because it is readonly, the list object stays the same, so
		/// a list handed out by GetChildrens sees later refreshes.
		/// </summary>
		[SerializeField] protected readonly List<VisualNode> _childVisual = new List<VisualNode> ();
		
		/// <summary>
		/// Prefabs instantiated as children each time Initialize runs.
		/// </summary>
		[SerializeField]
		protected List<GameObject> initWithPrefab = new List<GameObject> ();
		
		event EventVisible _eventVisible;	
		#endregion define variant //////////////////////////////
		
		#region Getter_Setter///////////////////////////////////		
		
		public string Id { set { id = value; } get { return id; } }
		
		public string Uid {
			set { uid = value; }
			// Created on first read when empty, then kept.
			get	{ if(string.IsNullOrEmpty (uid)) uid = Util.Extension.RandomUID ();return uid;}
		}	
		
		public int ZOrder {
			get { return zOrder; }
			set
			{
				// Only stores the value; nothing else reacts to it here.
				if (zOrder == value) 
					return;
				zOrder = value;
			}
		}		
		
		public List<GameObject> ListInitWithPrefab { 
			get { return initWithPrefab; }
			set { initWithPrefab = value; }			
		}
		
		// манагер сцены, на кокой находится объект
		public VisualNodeManager ParentManager { 
			get { 
				// Starts from the parent rather than the node itself and returns the nearest
				// VisualNodeManager, or null.
				for (Transform parent = this.transform.parent; parent != null; parent = parent.parent) 
					if (parent.GetComponent<VisualNodeManager> ())
						return parent.GetComponent<VisualNodeManager> ();
				return null;
			} 
		}
				
		public bool IsVisible {
			get { return isVisible; }
			set {
				if (isVisible == value) 
					return;
				isVisible = value;
				// When a handler is set, it alone decides what happens; ChangeVisible runs
				// directly only when no handler is set.
				if (_eventVisible != null) { 
					_eventVisible (isVisible); 
				} else { 
					ChangeVisible (isVisible); 
				}
			} 
		}
		
		public EventVisible EventOnVisible { 
			get { return _eventVisible; } 
			set { _eventVisible = value; }
		}
	
		//----------------------------------------------
		public virtual void SetScaleDpi (float scale)
		{ 
			// Divides the local scale, so scale 2 halves the node. Repeated calls compound.
			transform.localScale /= scale; 
		}
		
		
		//----------------------------------------------
		public VisualNode Parent { 
			get	{ 
				// Cached until the node moves to another parent. This needs a parent transform.
				if(_parent == null || _parent.transform != transform.parent)
					_parent = transform.parent.GetComponent<VisualNode>(); 
				return _parent; 
			} 
		}
		
		#endregion Getter_Setter ///////////////////////////////////	
		
		#region My_Method///////////////////////////////////////////
		
		//--------------------------------------------
		public virtual void ChangeVisible (bool enable)
		{ gameObject.SetActive(enable); }
		
		//---------------------------------------------------
		public virtual void InitializeChild ()
		{ 
			FindChild ();
			// Rebuilds the lists top down: each node refreshes its own list before its children
			// refresh theirs.
			for (int i=0; i < _childVisual.Count; i++)
				_childVisual [i].InitializeChild (); 
		}	
		
		
		//------Находит и сохраняет (инициализипует) дочерние объекты------------
		protected virtual void FindChild ()
		{ 
			_childVisual.Clear ();
			// Every VisualNode component on each returned object is added, so an object with
			// several such components appears more than once.
			List<GameObject> children = NodeContainer.GetAllChildren (transform, false);
			foreach (GameObject child in children) {
				foreach (MonoBehaviour mono in child.GetComponents(typeof(MonoBehaviour))) {
					if (mono is VisualNode)
						_childVisual.Add ((VisualNode)mono);
				}
			}
		}
		
		//--------------------------------------------
		public List<VisualNode> GetChildrens () { return _childVisual; }
		
		//--------------------------------------------
		public VisualNode Find (System.Predicate<VisualNode> _p)
		{ return _childVisual.Find (_p); }
		
		//--------------------------------------------
		public bool RemoveChild (string id)
		{ 
			// The single-argument call goes to the params overload, so only direct children are
			// matched.
			VisualNode ch = GetChildById (id);
			if (ch == null) return false;
			// Destroy waits for the frame's end, so the child leaves the hierarchy now.
			ch.transform.parent = null;
			Destroy (ch.gameObject);
			FindChild ();
			return true;
		}
		
		//--------------------------------------------
		public VisualNode CloneChild (GameObject g)
		{ 
			// The copy keeps the source's name and world position and is parented here. The result
			// is null if the copy has no VisualNode.
			GameObject child = (GameObject)Instantiate (g);
			child.transform.parent = transform;
			child.name = g.name;
			child.transform.position = g.transform.position;
			FindChild ();
			return child.GetComponent<VisualNode>();
		}
		//--------------------------------------------
		public VisualNode CloneChild (string id)
		{ 
			// Only direct children are searched.
			VisualNode vn = GetChildById (id, false);
			if (vn == null) return null;
			return CloneChild(vn.gameObject);
		}
		
		//--------------------------------------------
		public bool AddChild (VisualNode child)
		{
			// Always returns true.
			VisualNode oldParent = child.transform.parent != null ? child.transform.parent.GetComponent<VisualNode> () : null;
			child.transform.parent = this.transform;
			FindChild ();
			// The node's former parent drops it from its list too.
			if (oldParent != null)
				oldParent.FindChild ();
			return true;
		} 	
		
		//--------------------------------------------		
		public VisualNode GetChildById (string id, bool fullHierarhy)
		{
			foreach (VisualNode vn in _childVisual) {
				// Depth-first: when fullHierarhy is true, each child's whole subtree is searched
				// before the next sibling.
				if (vn.Id.CompareTo (id) == 0)
					return vn;
				else if (fullHierarhy) {
					VisualNode found = vn.GetChildById (id, fullHierarhy);
					if (found != null)
						return found;
				}
			}
			return null;
		}	
		//--------------------------------------------
		public VisualNode GetChildById (params string[] ids)
		{
			// Each id picks a direct child of the previous match; for example, ("menu", "ok")
			// finds child "ok" under child "menu". An empty array throws at ids[0].
			VisualNode vn = GetChildById (ids [0], false);
			for (int i=1; i < ids.Length; i++) {
				if (vn == null) 
					return null; 
				vn = vn.GetChildById (ids [i], false);
			}
			return vn;
		}	
		
		//--------------------------------------------
		public T GetChildById<T> (string id, bool fullHierarhy) where T : VisualNode
		{
			foreach (VisualNode vn in _childVisual) {
				if (vn.Id.CompareTo (id) == 0)
					return vn as T;
				else if (fullHierarhy) {
					T found = vn.GetChildById<T> (id, fullHierarhy);
					if (found != null)
						return found;
				}
			}
			return null;
		}	
		//--------------------------------------------
		public T GetChildById<T> (params string[] ids) where T:VisualNode
		{
			// The path is walked untyped, and only the final node is cast.
			VisualNode vn = GetChildById (ids [0], false);
			for (int i=1; i < ids.Length; i++) {
				if (vn == null) 
					return null; 
				vn = vn.GetChildById (ids [i], false);
			}
			return vn as T;
		}
	
		//---------------------------------------------------
		protected virtual bool Initialize ()
		{
			// With an AnimationNode present, no handler is set here, so IsVisible falls back to
			// ChangeVisible unless EventOnVisible is assigned.
			if (gameObject.GetComponent<AnimationNode> () == null) 
				_eventVisible = new EventVisible (ChangeVisible);
			for (int i=0; i < initWithPrefab.Count; i++) {
				// Each run creates new instances, so each call adds another set of children.
				GameObject go = (GameObject)Instantiate (initWithPrefab [i]);
				go.name = initWithPrefab [i].name;
				go.transform.parent = transform;	
			}			
			return true;
		}
		//---------------------------------------------------
		void Awake () 
		{ Initialize (); }
		//---------------------------------------------------
		protected virtual void OnDrawGizmosSelected ()
		{ 
			// Draws the grid's alignment lines when the grid has LineAlign on.
			if (IsVisible && Grid.Instance().LineAlign) Grid.Instance().DrawLine (this, true);
		}		
		//---------------------------------------------------
		protected virtual void OnDrawGizmos ()
		{ 
			if (IsVisible && Grid.Instance().LineAlign) Grid.Instance().DrawLine (this, false); 
		}		
		
		//---------------------------------------------------
		public virtual Bounds GetCalculationSize (bool local)
		{
			Transform thisTransform = transform;
			// Without a renderer the box starts at the origin with zero size. The first child's
			// bounds then replace that empty box, so the origin is not pulled in.
			Bounds encapsBounds = new Bounds ();	
			if (gameObject.GetComponent<Renderer> () != null)
				encapsBounds = gameObject.GetComponent<Renderer> ().bounds;
			List<GameObject> chList = NodeContainer.GetAllChildren (thisTransform, false);
			foreach (GameObject item in chList) {
				VisualNode vn = item.GetComponent<VisualNode> ();
				if (vn == null || (vn == this))
					continue;			
				// Child bounds are taken in world space; only the final result is made local.
				Bounds b = vn.GetCalculationSize (false);
				if (encapsBounds.size.magnitude <= float.Epsilon) 
					encapsBounds = b;
				encapsBounds.Encapsulate (b.max);		
				encapsBounds.Encapsulate (b.min);
			}
			if (local)
				encapsBounds.center -= thisTransform.position;
			return encapsBounds;
		}
		
		//---------------------------------------------
		public virtual void InitPropertyWithXml (XmlNode node, string version)
		{}
		#endregion My_Method////////////////////////////////////////////
		
	}
}
