/*
 * Builds a GameObject tree from an XML document, from a file path or from bytes. It reads a
 * version from the "Meta" processing instruction, then walks the elements depth-first. Each
 * GameObject element becomes an object and each Component element gets a component whose members
 * are set by reflection. Members that refer to other nodes by Uid are held back in three link
 * tables and set after the root is activated. IStorage components then get their XML element and
 * the version, in the order they were read. The tables, the version and the changed-object list
 * are fields that every load clears first.
 */
using UnityEngine;
using System.Collections;
using System;
using UIEditor.Util;
using UIEditor.Node;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using UIEditor;

namespace UIEditor.IO
{
public class XMLLoader : MonoBehaviour
{

	/// <summary>
	/// Per list member, the Property element whose Item children hold Uids; the members are filled
	/// in AssertObjectLinks.
	/// </summary>
	private readonly Dictionary<Reflection, XmlNode> _listObjectLinks = new Dictionary<Reflection, XmlNode> ();

	/// <summary>
	/// Per map member, the Property element whose Item children hold a Key attribute and a Uid.
	/// </summary>
	private readonly Dictionary<Reflection, XmlNode> _dictObjectLinks = new Dictionary<Reflection, XmlNode> ();

    /// <summary>
    /// Per single reference member, the Uid text it should point to.
    /// </summary>
    private readonly Dictionary<Reflection, string> _objectLinks = new Dictionary<Reflection, string>();

    /// <summary>
    /// IStorage components with their Component element, held until the links have been resolved.
    /// </summary>
    private readonly List<StorerInit> _storageLink = new List<StorerInit>();

	/// <summary>
	/// Member names skipped on load whatever the file holds; this differs from the storer's skip
	/// list.
	/// </summary>
	private readonly string[] ignoreProperties = new string[] { "parent" ,"sharedMaterial","sharedMaterials","materials", "EventHandler","position"};

	/// <summary>
	/// Instance IDs of objects marked haveChange plus each of their ancestors. An ancestor is added
	/// once per marked descendant, so IDs can repeat.
	/// </summary>
	private List<int> listChangedGO = new List<int>();

	/// <summary>
	/// Version text taken from the Meta instruction's ver attribute and handed to every
	/// InitPropertyWithXml call.
	/// </summary>
	private string _scriptVersion;

	private struct StorerInit{
		public IStorage target;
		public XmlNode node;
	}

	private readonly XmlDocument _xmlDocument = new XmlDocument ();

	public XMLLoader ()
	{
		// With no resolver, external resources referenced by the document are not fetched.
		_xmlDocument.XmlResolver = null;
	}

	/// <summary>
	/// Load errors from a missing file or malformed XML propagate before any object is built.
	/// </summary>
	public void Instantiate(string filePath, out GameObject go){
		_xmlDocument.Load (filePath);
        go = this.ReadXML();
	}

	/// <summary>
	/// The stream stays open until the tree is fully built and is disposed afterwards.
	/// </summary>
	public void Instantiate(byte[] bytes, out GameObject go){
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes))
        {
			_xmlDocument.Load(stream);
			go = this.ReadXML();
		}
	}


	/// <summary>
	/// Returns the live field rather than a copy, so the next load clears what the caller holds.
	/// </summary>
	public List<int> ChangedList(){
		return listChangedGO;
	}

	/// <summary>
	/// Matches stored Uids against every VisualNode in the scene, not only the loaded tree, so a
	/// Uid missing from the loaded tree may resolve to an existing node. Unmatched list entries are logged
	/// and dropped, and an empty result leaves the property unchanged.
	/// </summary>
	private void AssertObjectLinks(){
		var nodes = UnityEngine.Object.FindObjectsOfType<VisualNode>().ToList();
		
		foreach (var link in _listObjectLinks) {
			List<VisualNode> links = new List<VisualNode>();
			foreach(XmlNode node in link.Value.ChildNodes){
				VisualNode target = nodes.Find(x => string.Compare(x.Uid, node.InnerText) == 0);
				if(target != null){
					links.Add(target);
				}
				else{
					Debug.LogError("Not find object "+node.InnerText);
				}
			}
            
            if (links.Count > 0)
            {
                link.Key.TrySetValue(links);
            }
		}
        
        foreach (var link in _objectLinks)
        {

            // A single link with no matching Uid is skipped without a log, unlike list entries.
            VisualNode target = nodes.Find(x => string.Compare(x.Uid, link.Value) == 0);
            if (target != null)
            {
                link.Key.TrySetValue(target);
            }
        }
        
		foreach(var link in _dictObjectLinks){
			// The member's current map object is refilled and written back instead of a new map
			// being made.
			var iMap = link.Key.GetValue() as IMap;
			var dic = new Dictionary<object, object> ();

			foreach(XmlNode node in link.Value.ChildNodes)
            {
                VisualNode target = nodes.Find(x => string.Compare(x.Uid, node.InnerText) == 0);
				if (target != null){
					Debug.Log (node.Value);
					// Keys are converted to the map's key type; a repeated key makes
					// Dictionary.Add throw. Entries whose Uid is not found are dropped without a
					// log.
					dic.Add (node.Attributes ["Key"].Value.ConverToType (iMap.GetKeyType ()), target);
				}
			}
            
            if (dic.Count > 0)
            {
                iMap.SetDictionary(dic);
                link.Key.TrySetValue(iMap);
            }
		}
	}

	/// <summary>
	/// Runs last, so each component sees its references already set; calls follow the order in
	/// which Component elements were read.
	/// </summary>
	private void InitPropertyAfterCreate(){
		foreach (var item in _storageLink) {
			item.target.InitPropertyWithXml(item.node,_scriptVersion);
		}
	}

	/// <summary>
	/// The document must carry a "Meta" processing instruction at top level; without it, processing
	/// is null and reading Data throws.
	/// </summary>
	private GameObject ReadXML(){
		listChangedGO.Clear();
        _listObjectLinks.Clear();
        _objectLinks.Clear();
		_dictObjectLinks.Clear();
		_storageLink.Clear ();

		GameObject rootTransform = null;

		var processing = _xmlDocument.SelectSingleNode("/processing-instruction(\"Meta\")") as XmlProcessingInstruction;

		// For Data like ver="2" this gives "2"; with no ver attribute the group is empty and the
		// version is an empty string.
		_scriptVersion = System.Text.RegularExpressions.Regex.Match (processing.Data, "ver=\"(?<ver>.*?)\"").Groups["ver"].Value;

		// The tree is built inactive, so every Awake sees its children and its stored properties;
		// it wakes before the links are resolved, because only active nodes are found by Uid.
		rootTransform = ReadXmlNode (_xmlDocument.DocumentElement, null);
		rootTransform.SetActive (true);
		
		AssertObjectLinks ();

		InitPropertyAfterCreate ();

		return rootTransform;

	}

	/// <summary>
	/// Returns the object created for a GameObject element, or the unchanged parent for Component
	/// and unknown elements. Children of Component elements are read as properties, not as nodes.
	/// </summary>
	private GameObject ReadXmlNode(XmlNode element, GameObject parent) {
		GameObject parentTransform = parent;
		
		if (string.Compare (element.Name, "GameObject") == 0) {
			string name = element.Attributes ["Name"].Value;
			parentTransform = new GameObject ();
			parentTransform.name = name;
			if(parent != null){
				parentTransform.transform.parent = parent.transform;
			}
			else{
				parentTransform.SetActive (false);
			}
			
            // A missing attribute means unchanged; bool.Parse throws on anything but true or
            // false.
            var changed = element.Attributes["haveChange"];
            
            if (changed != null && bool.Parse(changed.Value))
            {

				
				listChangedGO.Add(parentTransform.GetInstanceID());
				
				// The object is attached to its parent above, so this walk reaches the root. For a
				// marked object two levels down, three IDs are added: itself, its parent and the
				// root.
				if(parentTransform.transform.parent != null){
					
					GameObject goParent = parentTransform.transform.parent.gameObject;
					
					while(goParent != null){
						
						listChangedGO.Add(goParent.GetInstanceID());
						
						if(goParent.transform.parent != null){
							goParent = goParent.transform.parent.gameObject;
						}
						else{
							goParent = null;
						}
					}
				}
			}

		} else if (string.Compare (element.Name, "Component") == 0) {
			string name = element.Attributes ["Name"].Value;
            // Components are looked up by type name on the parent and added when missing; the
            // game's own types win over the engine's of the same name.
            Component component = parent.transform.GetComponent(name);
            if (component == null)
            {
				// Searches this assembly first, then the engine's, and takes the first Component
				// type with a matching short name.
				Type type = new[] { typeof(XMLLoader).Assembly, typeof(Component).Assembly }.SelectMany (a => a.GetTypes ())
					.FirstOrDefault (t => t.Name == name && typeof(Component).IsAssignableFrom (t));
				if(type == null){
					// An unknown component name aborts the whole load; objects created so far stay
					// inactive.
					throw new System.ArgumentNullException("ReadXmlNode component");
				}
				component = parent.AddComponent (type);
            }

            // Members are set in document order, so a setter that reads another member sees only
            // the ones set before it.
            foreach (XmlNode property in element.ChildNodes)
            {
                ReadXmlProperty(property, component);
            }
            if (component is IStorage)
            {
                _storageLink.Add(new StorerInit() { target = component as IStorage, node = element });
            }
            return parent;
		} else {
			Debug.LogError("unsupport node name "+element.Name);
			return parent;
		}
		// Child elements are attached to the object just created.
		foreach (XmlNode child in element.ChildNodes) {
			ReadXmlNode (child,parentTransform);
		}
		return parentTransform;
	}
	
	/// <summary>
	/// The Type attribute picks list, map or plain text handling; with no Type the value is plain
	/// text. ValueType="UID" defers the value to AssertObjectLinks, and the Name attribute must be
	/// present.
	/// </summary>
	private void ReadXmlProperty(XmlNode element, Component component){
		string type = string.Empty;
		if (element.Attributes ["Type"] != null)
			type = element.Attributes ["Type"].Value;

		bool isObjectLink = false;

		string name = element.Attributes ["Name"].Value;
		if (element.Attributes["ValueType"] != null && string.Compare (element.Attributes["ValueType"].Value , "UID") == 0) {
			isObjectLink = true;
		}
		if (ignoreProperties != null && ignoreProperties.Contains (name)) {
			return;
		}
		var reflect = Reflection.For (component).FieldOrProperty (name);
		// The current value is read before anything is set, because the map branch refills the
		// existing object.
		var value = reflect.GetValue ();
		// The member found may be a field as well as a property.
		var propertType = reflect.CurrentMemberInfo is System.Reflection.FieldInfo ? ((System.Reflection.FieldInfo)reflect.CurrentMemberInfo).FieldType : ((System.Reflection.PropertyInfo)reflect.CurrentMemberInfo).PropertyType;
		if (string.Compare (type, "List") == 0) {
			if (isObjectLink) {
				_listObjectLinks.Add (reflect, element);
			} else {
				// A plain list is built only when it has items and the member's type is generic. A
				// new instance of that type is made and each item is converted to its first type
				// argument, e.g. List<int> with Items "3" and "5" gives [3, 5].
				if (element.ChildNodes.Count > 0 && propertType.GetGenericArguments ().Count () > 0) {
					var argType = propertType.GetGenericArguments () [0];
					var list = System.Activator.CreateInstance (propertType) as System.Collections.IList;
					
					foreach (XmlNode node in element.ChildNodes) {
						list.Add (node.InnerText.ConverToType (argType));
					}
					if (list.Count > 0)
						reflect.TrySetValue (list);
				}
			}
		} else if (string.Compare (type, "Map") == 0) {
			if(isObjectLink){
				_dictObjectLinks.Add(reflect,element);
			}
			else{
				var map = value as IMap;
				var entries = new Dictionary<object,object>();
				foreach(XmlNode node in element.ChildNodes){
					entries.Add(node.Attributes["Key"].Value.ConverToType(map.GetKeyType()),node.InnerText.ConverToType(map.GetValueType()));
				}
				map.SetDictionary(entries);
				reflect.TrySetValue(map);
			}
		} else{
			if(isObjectLink){
                // Only the Uid text is kept; the member stays unchanged until the target is found.
                _objectLinks.Add(reflect, element.InnerText);
			}
			else
            reflect.TrySetValue (element.InnerText.ConverToType (propertType));
		}     
		
	}
}
}
