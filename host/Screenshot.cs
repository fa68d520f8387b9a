// What the screen would show, as text: the board as rows of the cells' level texts, then every active text with its object name.
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Screenshot
    {
        public static string Print()
        {
            var sb = new StringBuilder();
            // Prints a header such as "== scene 2 at 3.4 s", the time to one decimal.
            sb.AppendLine("== scene " + Application.loadedLevel + " at " + Time.time.ToString("F1") + " s");
            // The board prints only in scene 2, with a grid holding at least one column.
            var grid = Application.loadedLevel == 2 ? Core.Grid.Instance : null;
            // Cells is indexed column first, so printed row y takes the y-th cell of every column,
            // each padded to 4 characters; the first column's length sets the row count.
            if (grid != null && grid.Cells.Count > 0)
                for (int y = 0; y < grid.Cells[0].Count; y++)
                    sb.AppendLine("| " + string.Join(" ", grid.Cells.Select(col => Cell(col[y]).PadLeft(4))) + " |");
            foreach (var go in Engine.Live().Where(g => g.activeInHierarchy && !InCell(g.transform)))
            {
                foreach (var t in go.GetComponents<UnityEngine.UI.Text>())
                    if (!string.IsNullOrEmpty(t.text)) sb.AppendLine(go.name + ": " + t.text);
                foreach (var t in go.GetComponents<TextMesh>())
                    if (!string.IsNullOrEmpty(t.text)) sb.AppendLine(go.name + ": " + t.text);
            }
            return sb.ToString();
        }

        /// <summary>
        /// True when t or any ancestor carries a Node.Cell.
        /// </summary>
        static bool InCell(Transform t) { return t != null && (t.GetComponent<Node.Cell>() != null || InCell(t.parent)); }

        /// <summary>
        /// Level 0 prints "."; level n prints the text for n - 1 plus the first character of its
        /// bytes text.
        /// </summary>
        static string Cell(Node.Cell c) { return c.level > 0 ? Constant.ConvertLevelToText(c.level - 1) + Constant.ConvertLevelToBytes(c.level - 1).Substring(0, 1) : "."; }
    }
}
