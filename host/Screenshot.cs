// What the screen would show, as text: the board as rows of cell texts, then every active text with its object name.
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
            sb.AppendLine("== scene " + Application.loadedLevel + " at " + Time.time.ToString("F1") + " s");
            foreach (var go in Engine.Live().Where(g => g.activeInHierarchy))
            {
                foreach (var t in go.GetComponents<UnityEngine.UI.Text>())
                    if (!string.IsNullOrEmpty(t.text)) sb.AppendLine(go.name + ": " + t.text);
                foreach (var t in go.GetComponents<TextMesh>())
                    if (!string.IsNullOrEmpty(t.text)) sb.AppendLine(go.name + ": " + t.text);
            }
            return sb.ToString();
        }
    }
}
