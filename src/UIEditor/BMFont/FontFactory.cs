/*
 * Locates the font caches placed as direct children of the scene object named FontBuilder and lets
 * callers list them or fetch one by name. Every lookup rescans the children, so caches added or
 * removed in the hierarchy are seen without any registration step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.BMFont
{
    public class FontFactory : MonoBehaviour
    {
        [SerializeField]
        private List<FontCache> _fonts = new List<FontCache>();

        private static FontFactory _instance = null;
        public static FontFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Resolved once by object name and cached in the static field; the scene must
                    // contain an object named FontBuilder that carries this component.
                    GameObject builder = GameObject.Find("FontBuilder");    
                    _instance = builder.GetComponent<FontFactory>();
                }
                return _instance;
            }
        }

        private void FindFont()
        {
            // The list is rebuilt from scratch on each call, one entry per direct child in
            // hierarchy order.
            _fonts.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                FontCache font = transform.GetChild(i).GetComponent<FontCache>();
                _fonts.Add(font);
            }
         }

        public FontCache GetFontCacheByName(string name)
        {
            FindFont();
            foreach (FontCache font in _fonts)
            {
                // Uses culture-sensitive CompareTo; the first child whose Name matches is
                // returned, and null when none does.
                if (font.Name.CompareTo(name) == 0)
                {
                    return font;
                }
            }
            return null;
        }

        public string[] Fonts
        {
            get
            {
                FindFont();
                string[] fonts = new string[_fonts.Count];
                for (int i = 0; i < _fonts.Count; i++)
                {
                    fonts[i] = _fonts[i].Name;
                }
                return fonts;
            }
        }


    }
}
