/*
 * Holds one XmlDocument per language file found under the project's Raw/Language folder and
 * answers lookups of string entries by key in the selected language. The singleton loads every
 * file on first access, and the two collections are parallel: a language's code is its document's
 * root element name, and its index selects the document. Entries are direct children of the root
 * matched by their id attribute; AddKeyValueWord edits every document in memory and SaveAll writes
 * them back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace UIEditor.Core
{
   public class LanguageManager
   {
      /// <summary>
      /// Index into _languageList and _supportLanguage of the language used for lookups; it
      /// defaults to 0, the first file Directory.GetFiles returned.
      /// </summary>
      private int _currentXml = 0;
      public List<XmlDocument> _languageList = new List<XmlDocument>();
      string[] _supportLanguage = new string[0];


      private static LanguageManager _instance;
      private static object thisLock = new object();
      public static LanguageManager Instance
      {
          get
          {
              if (_instance == null)
              {
                  lock (thisLock)
                  {
                      if (_instance == null)
                      {
                          // Published only once loaded, so a reader outside the lock never sees empty lists.
                          LanguageManager manager = new LanguageManager();
                          manager.LoadAll();
                          _instance = manager;
                      }
                  }
              }
              return _instance;
          }
      }

      public void LoadAll()
      {
         _languageList.Clear();
         string filepath;
         // Language files are read from Raw/Language under Application.dataPath; without that
         // folder no languages are loaded and lookups take their fallback.
         filepath = Application.dataPath + "/Raw/Language/"; 
         if (!Directory.Exists(filepath))
         {
             _supportLanguage = new string[0];
             return;
         }

         string[] files = Directory.GetFiles(filepath, "*.xml");
         List<string> langs = new List<string>();
         foreach (var f in files)
         {
            XmlDocument doc = new XmlDocument();
            doc.Load(f);
            _languageList.Add(doc);
            // The root element's name serves as the language code and is kept at the same index as
            // its document.
            langs.Add(doc.DocumentElement.Name);
         }
         _supportLanguage = langs.ToArray();

      }

      /// <summary>
      /// The entry whose id attribute is the key. (GetElementById finds nothing unless a DTD
      /// declares id as an ID.)
      /// </summary>
      private static XmlElement FindKey(XmlDocument doc, string key)
      {
         foreach (XmlNode node in doc.DocumentElement.ChildNodes)
         {
            XmlElement elem = node as XmlElement;
            if (elem != null && elem.GetAttribute("id") == key)
            {
               return elem;
            }
         }
         return null;
      }

      public string[] SupportLanguage
      {
         get { return _supportLanguage; }
      }



      public void SetLanguageUse(string langCode)
      { 
         for (int i = 0; i < _supportLanguage.Length; i++)
         {
            if (_supportLanguage[i].CompareTo(langCode) == 0)
            {
               // A code that isn't loaded leaves the current language unchanged.
               _currentXml = i;
               break;
            }
         }
      }

      public bool AddKeyValueWord(string key, string value)
      {
         // For each language, the entry with this id gets the new text, or a new key element with
         // that id and text is appended to the root; nothing reaches disk until SaveAll.
         for (int i = 0; i < _supportLanguage.Length; i++)
         {
            XmlElement elemXml = FindKey(_languageList[i], key);
            if (elemXml != null)
            {
               elemXml.InnerText = value;
               continue;
            }

            elemXml = _languageList[i].CreateElement("key");
            elemXml.InnerText = value;
            _languageList[i].DocumentElement.AppendChild(elemXml);

            XmlAttribute keyAttr = _languageList[i].CreateAttribute("id");
            keyAttr.Value = key;
            elemXml.Attributes.Append(keyAttr);
         }
         
         // This is the only return, so the result is false whether entries were updated or added.
         return false;
      }

      public void SaveAll()
      {
         for (int i = 0; i < _supportLanguage.Length; i++)
         {
            // Each document is written to a file named after its root element plus .xml, not
            // necessarily the name it was loaded from, and an existing file is overwritten.
            _languageList[i].Save(Path.Combine(Application.dataPath + "/Raw/Language/",
                                               _supportLanguage[i] + ".xml"));
         }
      }

      /// <summary>
      /// Возвращает значение слова по ключу
      /// </summary>
      /// <param name="key"></param>
      /// <returns></returns>
      public string GetValue(string key)
      {
         // Returns null both when no language is loaded and when the key is absent.
         if (_languageList.Count == 0)
         {
            return null;
         }
         XmlElement elem = FindKey(_languageList[_currentXml], key);
         if (elem != null)
         {
            // InnerXml keeps any markup inside the entry rather than only its text.
            return elem.InnerXml;
         }
         return null;
      }

      public string GetLocal(string key)
      {
         if (_languageList.Count == 0)
         {
            // Unlike GetValue, this falls back to the key itself, both when nothing is loaded and
            // when the key is missing, so labels show the key instead of nothing.
            return key;
         }
         XmlElement elem = FindKey(_languageList[_currentXml], key);
         if (elem != null)
         {
            return elem.InnerXml;
         }
         return key;
      }
   }
}
