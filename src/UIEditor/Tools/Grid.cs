/*
 * Draws guide lines for a node with Unity gizmos: a vertical line through its x and a horizontal
 * line through its y, each spanning the view's half-size extent in both directions. One shared
 * instance holds the current selection. When ShowIncorectPosition is on, a selected node's line
 * turns red if no other selected object shares its rounded-up coordinate on that axis.
 */
using UnityEngine;
using System.Collections.Generic;
using UIEditor.Node;
using UIEditor.Core;

namespace UIEditor.Tools
{
    public class Grid
    {
        /// <summary>
        /// Selection shared by every DrawLine call; SetSelectedObjects replaces it and
        /// ClearSelectObject empties it.
        /// </summary>
        List<GameObject> selectedObjects = new List<GameObject>();
        public Grid()
        {

        }
        static Grid _instance;
        public static Grid Instance()
        {
            // Created on first call, then the same instance is returned.
            return _instance ?? (_instance = new Grid());
        }
        bool lineAlign;
        bool showIncorectPosition;

        public void SetSelectedObjects(GameObject[] gos)
        {
            selectedObjects.Clear();
            selectedObjects.AddRange(gos);
        }
        public bool ShowIncorectPosition
        {
            get
            {
                return showIncorectPosition;
            }
            set
            {
                showIncorectPosition = value;
            }
        }
        public void ClearSelectObject()
        {
            selectedObjects.Clear();
        }
        public bool LineAlign
        {
            get
            {
                return lineAlign;
            }
            set
            {
                lineAlign = value;
            }
        }

        int FindIncorectPosition(Transform tr)
        {
            int misalignedAxes = 0;
            // Positions are compared after Mathf.CeilToInt, so x 2.1 and 2.9 both become 3 and
            // match, while 3.0 and 3.1 become 3 and 4 and do not; the node's own entry is skipped.
            int index = selectedObjects.FindIndex(go => { if (tr == go.transform) return false; return Mathf.CeilToInt(go.transform.position.x) == Mathf.CeilToInt(tr.position.x); });
            if(index == -1)
            {
                misalignedAxes++;
            }
            index = selectedObjects.FindIndex(go => { if (tr == go.transform) return false; return Mathf.CeilToInt(go.transform.position.y) == Mathf.CeilToInt(tr.position.y); });
            if (index == -1)
            {
                // A miss on both axes gives 3. With only one object selected there is nothing else
                // to match, so it gets 3.
                misalignedAxes += 2;
            }
            return misalignedAxes;
        }

        public void DrawLine(VisualNode vn,bool isSelect)
        {


            // Nodes outside a non-empty selection get plain lines and are never checked.
            if (selectedObjects.Count != 0 && !selectedObjects.Contains(vn.gameObject))
            {
                DrawLinePosition(vn, isSelect ? Color.green : Color.grey, isSelect ? Color.green : Color.grey);
                return;
            }
            // With an empty selection, every node falls through to the plain lines below.
            if (selectedObjects.Count != 0 && showIncorectPosition)
            {
                int misalignedAxes = FindIncorectPosition(vn.transform);
                if(misalignedAxes != 0)
                {
                    // 1 reds the vertical line through x; 2 reds the horizontal line
                    // through y.
                    if(misalignedAxes == 1)
                    {
                        DrawLinePosition(vn, Color.red, isSelect ? Color.green : Color.grey);
                    }else if(misalignedAxes == 2)
                    {
                        DrawLinePosition(vn, isSelect ? Color.green : Color.grey, Color.red);
                    }else
                    {
                        DrawLinePosition(vn, Color.red, Color.red);
                    }
                        return;
                }
            }
            DrawLinePosition(vn, isSelect ? Color.green : Color.grey, isSelect ? Color.green : Color.grey);
            
        }
        /// <summary>
        /// cX colours the vertical line at the node's x, and cY colours the horizontal line at its
        /// y.
        /// </summary>
        void DrawLinePosition(VisualNode vn,Color cX,Color cY)
        {
            Gizmos.color = cX;
            Gizmos.DrawLine(new Vector3(vn.transform.position.x, -ViewManager.ScreenHalfSize.y, 0), new Vector3(vn.transform.position.x, ViewManager.ScreenHalfSize.y, 0));
            Gizmos.color = cY;
            Gizmos.DrawLine(new Vector3(-ViewManager.ScreenHalfSize.x, vn.transform.position.y, 0), new Vector3(ViewManager.ScreenHalfSize.x, vn.transform.position.y, 0));
        }
    }
}
