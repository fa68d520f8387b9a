/*
 * Finds how a new XML description of GameObject trees differs from a base one and applies that
 * difference to other XML files. FindDifference first moves base nodes under the parents they have
 * in the new tree, recording each move. It then strips everything the two trees share, so the base
 * keeps what was dropped (with its ancestors) and the new tree keeps what was added or changed.
 * UploadDifference replays the moves on each file, inserts or updates from the new tree, removes
 * what the base holds, and saves. The documents and the move list are shared state, so that order
 * matters.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace UIEditor.IO
{
    public class XMLDifference
    {
        XmlDocument _xmlBase = new XmlDocument { XmlResolver = null };
        XmlDocument _xmlNew = new XmlDocument { XmlResolver = null };
        XmlDocument _xmlUpdate = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// Holds pairs of (moved GameObject Id, Id of its new parent) in the order they were found;
        /// cleared on each FindDifference and replayed in that order on every upload file.
        /// </summary>
        List<KeyValuePair<string, string>> movedGo = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Does nothing when uploadFiles is null or empty, or when both roots serialize
        /// identically. The passes below change both documents in memory, so afterwards they hold
        /// only the difference, not the loaded files.
        /// </summary>
        public void FindDifference(string filePathBase, string filePathNew, string[] uploadFiles)
        {
            if (uploadFiles == null || uploadFiles.Length == 0)
                return;

            movedGo.Clear();

            _xmlBase.Load(filePathBase);
            _xmlNew.Load(filePathNew);

            // OuterXml is compared as text, so any textual change, even in attribute order, counts
            // as a change.
            if (_xmlBase.DocumentElement.OuterXml == _xmlNew.DocumentElement.OuterXml)
            {
                Debug.Log("No change in Xml");
                return;
            }
            else
                Debug.Log("Xml have Changes");

            XmlNode xmlnew = _xmlNew.DocumentElement;
            XmlNode xmlbase = _xmlBase.DocumentElement;

            // Moves must run first because DifferenceGameObject pairs nodes only among direct
            // children; after this, a moved node sits under the same parent Id in both trees.
            FindMoveGameObject(ref xmlnew, ref xmlbase);

            DifferenceGameObject(ref xmlbase, ref xmlnew);

            UploadDifference(uploadFiles);
        }

        /// <summary>
        /// Reads the stripped trees left by FindDifference. Neither pass below changes them, since
        /// inserts are ImportNode copies, so every file receives the same changes.
        /// </summary>
        public void UploadDifference(string[] uploadFiles)
        {
            XmlNode xmlnew = _xmlNew.DocumentElement;
            XmlNode xmlbase = _xmlBase.DocumentElement;

            foreach (string path in uploadFiles)
            {
                _xmlUpdate.Load(path);

                XmlNode xmlupload = _xmlUpdate.DocumentElement;

                // Moves are replayed before updating so that UpdateXml's direct-child lookups find
                // moved GameObjects under their new parents. Both Ids are searched at any depth,
                // and a moved node becomes its new parent's last child.
                foreach (KeyValuePair<string, string> go in movedGo)
                {
                    XmlNode target = FindNodeDeep("GameObject", "Id", go.Key, xmlupload);
                    XmlNode node = FindNodeDeep("GameObject", "Id", go.Value, xmlupload);
                    if (target != null && node != null)
                    {
                        Debug.Log("move object " + go.Key + " to " + go.Value);
                        target.ParentNode.RemoveChild(target);
                        node.AppendChild(target);
                    }
                    else
                        Debug.LogError("Error move object " + go.Key + " to " + go.Value);
                }

                UpdateXml(ref xmlnew, ref xmlupload);

                // DocumentElement is null when DifferenceGameObject emptied and detached the base
                // root, meaning nothing was dropped, so the removal pass is skipped.
                if (xmlbase != null)
                    RemoveWithXml(ref xmlbase, ref xmlupload);

                _xmlUpdate.Save(path);
            }
        }

        /// <summary>
        /// Walks the new tree; for each child with an Id, it finds that Id anywhere in the base. If
        /// both parents carry Ids that differ, the base node is moved under the base node holding
        /// the new parent's Id, and the pair is recorded. Example: base P1&gt;C3, P2 and new P1,
        /// P2&gt;C3; at P2's children, C3's parents are 1 and 2, so (3, 2) is recorded and base C3
        /// goes under P2. When the parents match, an Id is missing, or the Id is absent from the
        /// base, the walk descends into the child.
        /// </summary>
        public bool FindMoveGameObject(ref XmlNode xmlnew, ref XmlNode xmlbase)
        {
            bool done = true;
            bool bFind = false;

            while (done)
            {
                done = false;

                foreach (XmlNode node in xmlnew.ChildNodes)
                {
                    var tmp = node;
                    XmlAttribute attr = tmp.Attributes["Id"];
                    if (attr != null)
                    {
                        XmlNode findNode = FindNodeDeep("GameObject", "Id", attr.Value, xmlbase);
                        if (findNode != null && findNode.ParentNode != null && tmp.ParentNode != null)
                        {
                            XmlAttribute targetAttr = findNode.ParentNode.Attributes["Id"];
                            XmlAttribute nodeAttr = tmp.ParentNode.Attributes["Id"];

                            if (targetAttr != null && nodeAttr != null && string.Compare(targetAttr.Value, nodeAttr.Value) != 0)
                            {//Nodes have different parent. Need move object
								Debug.Log("Found Moved object");
                                // When the new parent's Id is not in the base, nothing is recorded
                                // and this child's subtree is not visited. After a move, the scan
                                // of this level restarts from its first child and ends once a full
                                // pass moves nothing.
                                XmlNode parentNode = FindNodeDeep("GameObject", "Id", nodeAttr.Value, xmlbase);
                                if (parentNode != null)
                                {
                                    //Have Move
                                    movedGo.Add(new KeyValuePair<string, string>(attr.Value, nodeAttr.Value));
                                    findNode.ParentNode.RemoveChild(findNode);
                                    parentNode.AppendChild(findNode);
                                    done = true;
                                    Debug.Log("Move");
                                    break;
                                }
                            }
                            else
                            {
                                if (FindMoveGameObject(ref tmp, ref xmlbase))
                                    bFind = true;
                            }
                        }
                        else
                        {
                            if (FindMoveGameObject(ref tmp, ref xmlbase))
                                bFind = true;
                        }
                    }
                }
            }

            return bFind;
        }

        /// <summary>
        /// Removes from updateNode each GameObject left in the stripped base tree that the new
        /// description no longer has, and from the others the components left with them.
        /// </summary>
        public void RemoveWithXml(ref XmlNode diffNode, ref XmlNode updateNode)
        {
            //Remove the nodes and components the new description dropped

            bool haveSubNode = false;
            if (diffNode.HasChildNodes)
            {
                // Child GameObjects are handled first, so inner nodes leave updateNode before
                // their ancestors are examined.
                foreach (XmlNode subnode in diffNode.ChildNodes)
                {
                    var tmp = subnode;
                    if (tmp.Name == "GameObject")
                    {
                        haveSubNode = true;
                        RemoveWithXml(ref tmp, ref updateNode);
                    }
                }
            }

            XmlAttribute attr = diffNode.Attributes["Id"];

            // _xmlNew holds the stripped new tree here, so a base node whose Id is still in it is
            // one the new tree kept with changes.
            if (attr != null && FindNodeDeep("GameObject", "Id", attr.Value, _xmlNew) != null)
            {
                // Still in the new description, so only the components left here were removed.
                XmlNode nodeToUpdate = FindNodeDeep("GameObject", "Id", attr.Value, updateNode);
                foreach (XmlNode subnode in diffNode.ChildNodes)
                {
                    // Components are matched by Name among the upload GameObject's direct
                    // children. Changed base components were already discarded, so only dropped
                    // ones can match here.
                    XmlNode componentToRemove = nodeToUpdate != null && subnode.Name == "Component" ? FindNode("Component", "Name", subnode.Attributes["Name"].Value, nodeToUpdate) : null;
                    if (componentToRemove != null)
                    {
                        Debug.Log("Remove Component " + subnode.Attributes["Name"].Value);
                        nodeToUpdate.RemoveChild(componentToRemove);
                    }
                }
            }
            else if (!haveSubNode || attr != null)
            {
                // Only nodes with an Id are removed; a node without an Id is skipped silently when
                // it has GameObject children and logged otherwise.
                if (attr != null)
                {
                    XmlNode nodeToRemove = FindNodeDeep("GameObject", "Id", attr.Value, updateNode);
                    if (nodeToRemove != null)
                    {
                        Debug.Log("Remove Node " + nodeToRemove.Name);
                        // The whole GameObject leaves the upload file, with all its descendants.
                        nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                    }
                    else
                        Debug.Log("Not find Remove Node " + attr.Value);
                }
                else
                    Debug.Log("No Attribute Node " + diffNode.Name);
            }
        }

        /// <summary>
        /// Walks the stripped new tree alongside the upload tree, matching GameObjects by Id and
        /// Components and Properties by Name among direct children. Missing GameObjects and
        /// Components are copied in whole, matched ones are walked further, and Properties receive
        /// the new content. Nothing is removed here, and elements with any other name are only
        /// logged.
        /// </summary>
        public void UpdateXml(ref XmlNode diffNode, ref XmlNode updateNode)
        {
            //Insert/Update Node

            foreach (XmlNode node in diffNode.ChildNodes)
            {
                var tmp = node;

                if (tmp.Name == "GameObject")
                {
                    XmlAttribute attr = tmp.Attributes["Id"];
                    if (attr != null)
                    {
                        XmlNode findNode = FindNode("GameObject", "Id", attr.Value, updateNode);
                        if (findNode != null)
                            UpdateXml(ref tmp, ref findNode);
                        else
                        {//Insert Node
							Debug.Log("Insert GameObject " + attr.Value);
                            // ImportNode makes a deep copy owned by _xmlUpdate; appending a node
                            // from another document would throw, and copying leaves the new tree
                            // intact for the next file.
                            XmlNode addNode = _xmlUpdate.ImportNode(tmp, true);
                            ((XmlElement)addNode).SetAttribute("haveChange", "true");
                            updateNode.AppendChild(addNode);
                        }
                    }
                }
                else if (tmp.Name == "Component")
                {
                    XmlAttribute attr = tmp.Attributes["Name"];
                    if (attr != null)
                    {
                        XmlNode componentNode = FindNode("Component", "Name", attr.Value, updateNode);
                        if (componentNode != null)
                            UpdateXml(ref tmp, ref componentNode);
                        else
                        {//Insert Node
							Debug.Log("Insert Component " + attr.Value);
                            XmlNode addNode = _xmlUpdate.ImportNode(tmp, true);
                            // For an inserted Component, haveChange goes on the owning GameObject,
                            // not on the copy.
                            updateNode.AppendChild(addNode);
                            ((XmlElement)updateNode).SetAttribute("haveChange", "true");
                        }
                    }
                }
                else if (tmp.Name == "Property")
                {
                    // The Name attribute must be present. Properties sit inside a Component, so
                    // the element marked haveChange below is that Component's parent GameObject.
                    XmlAttribute pNameAttr = tmp.Attributes["Name"];

                    XmlNode propNode = FindNode("Property", "Name", pNameAttr.Value, updateNode);

                    if (propNode != null)
                    {
                        Debug.Log("Upload property " + pNameAttr.Value + "," + tmp.InnerXml);
                        // Only the inner content is replaced; the upload Property keeps its own
                        // attributes.
                        propNode.InnerXml = tmp.InnerXml;
                    }
                    else
                        updateNode.AppendChild(_xmlUpdate.ImportNode(tmp, true));
                    
                    ((XmlElement)updateNode.ParentNode).SetAttribute("haveChange", "true");
                }
                else
                    Debug.LogError("unknow xml node name " + tmp.Name);
            }
        }

        /// <summary>
        /// Searches the descendants of node, not node itself, depth-first in pre-order, and returns
        /// the first match in document order, comparing with culture-sensitive string.Compare.
        /// Example: searching for B with Id 5 in &lt;R&gt;&lt;A&gt;&lt;B Id="5"/&gt;&lt;/A&gt;&lt;B
        /// Id="5"/&gt;&lt;/R&gt; returns the B nested in A.
        /// </summary>
        public XmlNode FindNodeDeep(string nodeName, string attrName, string attrValue, XmlNode node)
        {
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (string.Compare(subnode.Name, nodeName) == 0)
                {
                    XmlAttribute attr = subnode.Attributes[attrName];
                    if (attr != null && string.Compare(attr.Value, attrValue) == 0)
                        return subnode;
                }

                if (subnode.HasChildNodes)
                {
                    XmlNode foundInChild = FindNodeDeep(nodeName, attrName, attrValue, subnode);
                    if (foundInChild != null)
                        return foundInChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Same match as FindNodeDeep, but only among node's direct children.
        /// </summary>
        public XmlNode FindNode(string nodeName, string attrName, string attrValue, XmlNode node)
        {
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (string.Compare(subnode.Name, nodeName) == 0)
                {
                    XmlAttribute attr = subnode.Attributes[attrName];
                    if (attr != null && string.Compare(attr.Value, attrValue) == 0)
                        return subnode;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes from both nodes every Property pair with the same Name and equal InnerXml, so
        /// each keeps only the properties that differ or exist on one side. It is called as (new
        /// component, base component), so the first argument is the one iterated.
        /// </summary>
        public void DifferenceProperty(ref XmlNode xmlbase, ref XmlNode xmlnew)
        {
            bool done = true;

            while (done)
            {
                done = false;

                foreach (XmlNode nodebase in xmlbase.ChildNodes)
                {
                    XmlAttribute attr = nodebase.Attributes["Name"];

                    if (attr != null)
                    {
                        XmlNode nodenew = FindNode("Property", "Name", attr.Value, xmlnew);

                        if (nodenew != null && nodenew.InnerXml == nodebase.InnerXml)
                        {
                            // Removing while enumerating the live ChildNodes list would disturb
                            // the foreach, so each removal breaks out and the scan restarts; the
                            // cost grows with the square of the child count.
                            xmlbase.RemoveChild(nodebase);
                            xmlnew.RemoveChild(nodenew);
                            done = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strips what both trees share at this level and below, pairing GameObjects by Id and
        /// Components by Name among direct children. Identical pairs leave both trees, and
        /// differing GameObjects are compared recursively. A differing Component has its equal
        /// properties stripped and its base copy discarded. A base node left with no children is
        /// detached.
        /// </summary>
        public bool DifferenceGameObject(ref XmlNode xmlbase, ref XmlNode xmlnew)
        {
            bool done = true;

            while (done)
            {
                done = false;
                foreach (XmlNode node in xmlnew.ChildNodes)
                {
                    var tmp = node;
                    XmlAttribute attr = tmp.Attributes["Id"];

                    if (attr != null)
                    {
                        XmlNode nodeBase = FindNode("GameObject", "Id", attr.Value, xmlbase);
                        if (nodeBase != null)
                        {
                            // InnerXml covers only the children, so GameObjects that differ only
                            // in their own attributes count as equal.
                            if (nodeBase.InnerXml == tmp.InnerXml)
                            {
                                xmlbase.RemoveChild(nodeBase);
                                xmlnew.RemoveChild(tmp);
                                done = true;
                                break;
                            }

                            // The recursion may detach nodeBase from xmlbase once it is emptied;
                            // the new node stays.
                            DifferenceGameObject(ref nodeBase, ref tmp);
                        }
                    }
                }
            }

            done = true;

            while (done)
            {
                done = false;

                foreach (XmlNode node in xmlnew.ChildNodes)
                {
                    var tmp = node;

                    if (string.Compare(tmp.Name, "Component") == 0)
                    {
                        XmlAttribute attr = tmp.Attributes["Name"];
                        XmlNode nodeBase = FindNode("Component", "Name", attr.Value, xmlbase);
                        if (nodeBase != null)
                        {
                            if (nodeBase.InnerXml == tmp.InnerXml)
                            {
                                xmlbase.RemoveChild(nodeBase);
                                xmlnew.RemoveChild(tmp);
                                done = true;
                                break;
                            }

                            DifferenceProperty(ref tmp, ref nodeBase);

                            // The base copy of a changed Component is always dropped, so only
                            // Components missing from the new tree stay in the base, and
                            // Properties that only the base had go with it.
                            xmlbase.RemoveChild(nodeBase);

                        }

                    }
                }
            }

            if (!xmlbase.HasChildNodes)
            {
                // For the root element, the parent is the document itself, which leaves
                // DocumentElement null; UploadDifference checks for that.
                xmlbase.ParentNode.RemoveChild(xmlbase);
            }

            return false;
        }
    }
}
