/*
 * When Unity reports the app is unpaused, takes the first .uib file in the sandbox Inbox folder
 * and replaces any loaded asset bundle with it. It then instantiates the bundle's main asset as
 * "ViewManager" and hands that object to the TestView component on the same GameObject. After a
 * load succeeds, the file goes to Finder.Move with the Schemes path and Finder.ClearDirectory is
 * called on Inbox.
 */
using System;
using System.IO;
using UIEditor.Act;
using UIEditor.Util;
using UnityEngine;
using System.Linq;

namespace UIEditor.IO
{
    internal class Loader : MonoBehaviour
    {
        /// <summary>
        /// Both paths are built once per instance from Finder.SandboxPath when the component is
        /// created.
        /// </summary>
        private readonly string _inboxPath = Path.Combine(Finder.SandboxPath, "Inbox");
        private readonly string _schemesPath = Path.Combine(Finder.SandboxPath, "Schemes");
        private Action<GameObject> action;
        private AssetBundle _currentBundle;
       
        public AssetBundle CurrentBundle
        {
            get { return _currentBundle; }
        }

        /// <summary>
        /// Returns the loaded file's path, or null when the directory is missing, holds no .uib
        /// file, or loading fails.
        /// </summary>
        public string InstantiateAssetBundle(string directory)
        {
            
            if(!Directory.Exists(directory))
            {
                Debug.LogError("Error InstantiateAssetBundle  directory not found " + directory);
                return null;
            }

            string[] files = Directory.GetFiles(directory, "*.uib"); //Шаг 1 - Получаем список файлов

            string file = null;

            if (files.Length > 0)
            {
                file = files[0]; //Шаг 2 - достаём нужный файл из списка (нам нужен начальный экран).
            }
            if (file != null && InstantiateAssetFromFile(file))
            {
                return file;
            }
            return null;
        }

        public bool InstantiateAssetFromFile(string filePath)
        {
            // The check uses Contains, not equality, so any extension containing ".uib" passes; a
            // missing file is rejected before any state changes.
            if (!File.Exists(filePath) || !Path.GetExtension(filePath).Contains(".uib"))
                return false;

            try
            {
                if (_currentBundle != null)
                {
                    // The old bundle is unloaded together with its loaded objects, and
                    // ActionStorer's instance is cleared, before the new file is opened; if
                    // opening then fails, the old bundle is already gone.
                    _currentBundle.Unload(true);
                    ActionStorer.Instance().Clear();
                }
                _currentBundle = AssetBundle.CreateFromFile(filePath);
                GameObject viewMngrPrefab = (GameObject)Instantiate(_currentBundle.mainAsset);
                viewMngrPrefab.name = "ViewManager";
                gameObject.GetComponent<TestView>().SetViewMngr(viewMngrPrefab);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return false;
            }
            return true;
        }

      
        private void Awake()
        {
         
        }

        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
              
                string loadedFile = InstantiateAssetBundle(_inboxPath);//Шаг 3 начинаем загрузку
                if (loadedFile != null)
                {
                    Finder.Move(loadedFile, _schemesPath);
                    Finder.ClearDirectory(_inboxPath);  
                }
            }
        }
    }
}
