/*
 * Keeps a static list of messages and draws them as labels in a scroll view inside the given rect,
 * newest last. NewMessage appends and pins the scroll to the end; Clear empties the list only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.IO
{
    internal static class Console
    {
        private static readonly List<string> messages = new List<string>();
        private static Vector2 viewPoint;

        public static void Clear()
        {
            messages.Clear();
        }

        public static void DrawConsole(Rect area)
        {
            GUILayout.BeginArea(area);
            viewPoint = GUILayout.BeginScrollView(viewPoint);
            {
                GUILayout.BeginVertical();
                {
                    // The flexible space above the labels pushes a short list down to the bottom
                    // of the area.
                    GUILayout.FlexibleSpace();

                    foreach (string message in messages)
                    {
                        GUILayout.Label(message);
                    }
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        public static void NewMessage(string message)
        {
            messages.Add(message);
            // float.MaxValue lies beyond any content height and is clamped by the scroll view, so
            // the next draw shows the bottom.
            viewPoint = new Vector2(1f, float.MaxValue);
        }
    }
}
