/*
 * Packs rectangles into a fixed area as a binary tree: each leaf is free space, and inserting into
 * a leaf that is too large splits it into a strip matching the glyph and a remainder. Insert
 * writes the chosen position into node.Rect and returns false when no free leaf can hold it. For a
 * 20 by 30 glyph in an empty 64 by 64 root, the root splits into a 20-wide column and a 44-wide
 * remainder, the column then into a 20 by 30 slot and a 20 by 34 leftover, and the glyph lands at
 * (0, 0).
 */
using UnityEngine;

namespace UIEditor.BMFont
{
   class NodeGraph
   {
      private Rect _rect;
      private bool is_full;
      private NodeGraph[] child = new NodeGraph[2];

      public NodeGraph(Rect rc)
      {
         _rect = rc;
         is_full = false;
         child[0] = null;
         child[1] = null;
      }

      public bool Insert(ref CharTexture node)
      {
         if (is_full)
         {
            return false;
         }
         if (child[0] == null)
         {
            float wr = _rect.width - node.Rect.width;
            float hr = _rect.height - node.Rect.height;

            if (wr < 0 || hr < 0)
            {
               return false;
            }
            // Exact fit: the glyph takes this leaf's position and the leaf is marked full, so
            // nothing else goes here.
            if (wr == 0 && hr == 0)
            {
               node.Rect = new Rect(_rect.x, _rect.y, node.Rect.width, node.Rect.height);
               is_full = true;
               return true;
            }
            // The cut runs along the side with less leftover: less spare width gives a full-width
            // strip of glyph height with the rest after it along y, otherwise a full-height column
            // of glyph width with the rest beside it.
            if (wr < hr)
            {
               child[0] = new NodeGraph(new Rect(_rect.x, _rect.y,
                                                     _rect.width, node.Rect.height));
               child[1] = new NodeGraph(new Rect(_rect.x, _rect.y + node.Rect.height,
                                                     _rect.width, hr));
            }
            else
            {
               child[0] = new NodeGraph(new Rect(_rect.x, _rect.y,
                                                     node.Rect.width, _rect.height));
               child[1] = new NodeGraph(new Rect(_rect.x + node.Rect.width, _rect.y,
                                                     wr, _rect.height));
            }
         }

         // A split node tries child 0 first and child 1 if that fails; only leaves are ever marked
         // full, so a split node is always descended.
         bool rec = child[0].Insert(ref node);
         if (rec == false)
         {
            return child[1].Insert(ref node);
         }
         return true;
      }
   }
}
