/*
 * Writes a Transform tree as XML in the form XMLLoader reads. A "Meta" processing instruction with
 * date and ver comes first. Each object becomes a nested GameObject element, each component a
 * Component element, and each readable property with a non-null, non-delegate value a Property
 * element. Objects are written depth-first with components before children, the same order the
 * loader rebuilds them.
 */
using UnityEngine;
using UIEditor.Util;
using UIEditor.Node;
using System;
using System.Xml;
using System.Linq;

public class XMLStorer
{

	public struct DateFormat
	{
		/// <summary>
		/// Only YMD is used, for the date in the header.
		/// </summary>
		public static string  DMY = "dd.MM.yy";
		public static string YMD = "yy.MM.dd";
		public static string MDY = "MM/dd/yy";
	};
	
	private XmlDocument _doc;

	/// <summary>
	/// Property names never written, covering engine members derived from others or tied to
	/// rendering.
	/// </summary>
	private readonly string[] ignoreProperties = new string[] { "hideFlags", "lightmapIndex", "lightmapTilingOffset", "useLightProbes", "useGUILayout", "eulerAngles", "localEulerAngles", "right", "up", "forward", "rotation", "position", "parent", "material", "materials","sharedMaterial","sharedMaterials", "LanguageText"};

	public XMLStorer(){

	}

	/// <summary>
	/// Each save starts a new document.
	/// </summary>
	public void SaveXML(Transform rootTransform, string filePath){
		_doc = new XmlDocument ();

		AppendHeader ();

		// The document holds only the processing instruction here, so this is null and AddNode
		// puts the root GameObject at document level.
		XmlElement elem = _doc.DocumentElement;
		Store(ref elem, rootTransform); // "/GameObject"
		_doc.Save (filePath);
	}

	private void AppendHeader(){

        string yymmdd = DateTime.Now.Date.ToString(DateFormat.YMD);

        string time = DateTime.Now.ToString("HH:mm:ss");
		
        // The header reads date="yy.MM.dd HH:mm:ss" ver="2"; the loader uses only ver.
        XmlProcessingInstruction procInstruction = _doc.CreateProcessingInstruction("Meta","date=\""+yymmdd+" "+time+"\" ver=\""+2f+"\" ");

        _doc.AppendChild(procInstruction);

	}

    /// <summary>
    /// A VisualNode adds its Uid as an Id attribute on the GameObject element, not on the Component
    /// element.
    /// </summary>
    private void ParseComponent(ref XmlElement rootElem, object component)
    {
        if (component is VisualNode)
        {
            var node = component as VisualNode;
            if (node != null)
            {
                AddAttribute(ref rootElem, "Id", node.Uid);
            }
        }

        XmlElement componentElement = AddNode(ref rootElem, "Component");
        Type objectType = component.GetType();
        AddAttribute(ref componentElement, "Name", objectType.Name);
        

        foreach (System.Reflection.PropertyInfo property in Reflection.FindProperties(component))
        {
            if (ignoreProperties != null && ignoreProperties.Contains(property.Name))
            {
                continue;
            }
            // Nothing is written for an empty value or a delegate: the loader keeps what the
            // component starts with.
            object value = property.GetValue(component, null);
            if (value == null || value is Delegate)
            {
                continue;
            }
            XmlElement element = AddNode(ref componentElement, "Property");
            AddAttribute(ref element, "Name", property.Name);
            this.ParseValue(ref element, value);
        }
    }

	/// <summary>
	/// Writes a value as XMLLoader reads it: a map as Item elements with a Key attribute
	/// (Type="Map"), a list as Item elements (Type="List"), anything else as its text. A VisualNode
	/// is written as its Uid and marks the property ValueType="UID".
	/// </summary>
	private void ParseValue(ref XmlElement rootElem, object value){
		if (value is IMap) {
			AddAttribute (ref rootElem, "Type", "Map");
			foreach (var pair in ((IMap)value).ToDictionary()) {
				XmlElement item = AddNode (ref rootElem, "Item");
				AddAttribute (ref item, "Key", pair.Key.ToString ());
				item.InnerText = ValueText (rootElem, pair.Value);
			}
		} else if (value is System.Collections.IList) {
			AddAttribute (ref rootElem, "Type", "List");
			foreach (object element in (System.Collections.IList)value) {
				AddNode (ref rootElem, "Item").InnerText = ValueText (rootElem, element);
			}
		} else {
			rootElem.InnerText = ValueText (rootElem, value);
		}
	}

	/// <summary>
	/// Marks the whole Property element as UID as soon as any value is a VisualNode, so a list that
	/// mixes nodes with other values is read back entirely as Uids.
	/// </summary>
	private string ValueText(XmlElement property, object value){
		if (value is VisualNode) {
			property.SetAttribute ("ValueType", "UID");
			return ((VisualNode)value).Uid;
		}
		// Null list entries and map values become empty text.
		return value == null ? string.Empty : value.ToString ();
	}

	private void AddAttribute(ref XmlElement elem, string name, string value){
		XmlAttribute attribute = _doc.CreateAttribute (name);
		attribute.Value = value;
		elem.Attributes.Append (attribute);
	}

	/// <summary>
	/// With a null parent the element becomes the document root; an XML document can hold only one.
	/// </summary>
	private XmlElement AddNode(ref XmlElement parent,string name){
		XmlElement sub = _doc.CreateElement(name);
		if (parent == null) {
			_doc.AppendChild(sub);
		} else {
			parent.AppendChild(sub);
		}
		
		return sub;
	}


	/// <summary>
	/// Transform is returned by GetComponents too, so it is written as a Component element; the
	/// loader finds the existing one by name.
	/// </summary>
	private void Store(ref XmlElement rootElem, Transform transform){

		Component[] comps;
		comps = transform.GetComponents(typeof(Component));

		XmlElement gameObjectElement = AddNode(ref rootElem, "GameObject");
		AddAttribute (ref gameObjectElement, "Name",transform.name);
		foreach (Component component in comps) {
			ParseComponent (ref gameObjectElement, component);
		}
		
		foreach (Transform child in transform) {
			Store(ref gameObjectElement, child);
		}    
	}
}
