/*
 * Manages the Views under this object: it collects them from its children, registers them for
 * touch in ascending ZOrder, and scales them. The static side picks a layout XML from Resources/UI
 * whose name carries a device class, a width and a height, loads it with XMLLoader and makes the
 * loaded manager Active. SetCameraSize then sets the main camera from the layout size and scales
 * or fits the views to the real screen. Awake must find views before registering touch, and Scale
 * finds them again on each call.
 */
using System;
using System.Collections.Generic;
using UIEditor.IO;
using UIEditor.Util;
using UIEditor.Node;

using UIEditor.ID;
using UIEditor.Act;
using UnityEngine;

namespace UIEditor.Core
{
	/// <summary>
	/// Класс для работы с отображением
	/// 
	/// Для работы проекта нужно указать размеры экрана, который будет +-соответствовать разрешению экрана
	/// Доступно два способа: В редакторе Unity выставить на всех камерах выставить размер проекции (orthographicSize = высота/2 , aspect = ширина/высота) 
	/// Второй метод при использование дополнительной сцены: можно выбрать файл,который конфигурируется для данного класса (определением устройства)
	/// Функция FindBetterViewMngrXml будет выбирать наилучший xml для использования. Вызвать функцию Initialize для загрузки xml файла
	/// 
	/// </summary>
	public class ViewManager : VisualNodeManager
	{
		public const float VERSION = 2.0f;

		[SerializeField] 
		View startView;

		[SerializeField] 
		List<View> listView = new List<View>();

		/// <summary>
		/// The game manager.
		/// </summary>
		[HideInInspector]
		public MonoBehaviour GameManager { get; set; }
		/// <summary>
		/// The sound manager.
		/// </summary>
		[HideInInspector]
		public IActionHandler SoundManager { get; set; }


		/// <summary>
		/// Ratios taken as standard in SetCameraSize, each matched in both landscape and portrait.
		/// </summary>
		public static Vector2[] aspectArray = { 
			new Vector2(3f,2f),
			new Vector2(4f,3f),
			new Vector2(16f,9f)
		};
		
		static ViewManager _activeViewManager = null;

		void Awake()
		{
            FindView();
            RegisterTouch();
		}

		/// <summary>
		/// Sorts by ascending ZOrder; List.Sort is not stable, so views with equal ZOrder may swap.
		/// </summary>
		static int SortZorderView(View a, View b)
		{
			if (a.ZOrder > b.ZOrder)
				return 1;
			if (a.ZOrder == b.ZOrder)
				return 0;

			return -1;
		}

        protected void RegisterTouch()
        {
            listView.Sort(SortZorderView);
            foreach (View child in listView)
            {
				TouchProcessor.Instance.AddListener(child, 0);
			}
        }
        /// <summary>
        /// Get or set Start view
        /// </summary>
		public View StartView
		{
			get	{ return startView;	}
			set	{ startView = value; }
		}
       
        //-----------------------------------------------------------------------
		/// <summary>
		/// Доп функции для скалирования окна
		/// </summary>
        public void Scale(float koefScale)
		{
			// Factors at or below float.Epsilon, zero and negatives included, are ignored.
			if (koefScale <= float.Epsilon)
				return;

            FindView();

			foreach (View child in listView)
				child.SetScaleDpi(koefScale);
		}

        #region INetworkUIEditorInterface

        public static ViewManager Active
        {
            get
            {
                // Found with FindObjectOfType and cached; if none exists the next read searches
                // again.
                if (_activeViewManager == null)
                {
                    _activeViewManager = FindObjectOfType<ViewManager>();
                }

                return _activeViewManager;
            }
        }

        public static void Remove()
        {
            // Every manager in the scene is destroyed, not only the cached one.
            ViewManager[] managers = FindObjectsOfType<ViewManager>();
            foreach (ViewManager s in managers)
            {
                DestroyObject(s.gameObject);
            }
            _activeViewManager = null;

        }

        public static void Initialize(string name, DeviceClass d, Vector2 resolution)
        {
            Remove();
            Debug.Log(resolution);
            // These camera values are replaced by SetCameraSize when a layout file was found.
            Camera.main.orthographicSize = resolution.y/2.0f;
            Camera.main.aspect = resolution.x/resolution.y;

            var cur = FindBetterViewMngrXml(name, d, resolution);
            GameObject obj;

        
            XMLLoader loader = new XMLLoader();
            loader.Instantiate(cur, out obj);
            // Removed managers stay until the frame's end, so the loaded one is made Active here.
            _activeViewManager = obj.GetComponent<ViewManager>();
            if (!string.IsNullOrEmpty(cur))
            {
                // The path split on dots gives width and height at indices 2 and 3: for
                // ".../Main.A.960.640.xml" with no other dot, 960 and 640.
                string[] sz = cur.Split('.');

                Vector2 cameraSize = new Vector2( float.Parse(sz[2]), float.Parse(sz[3]) );

                Active.SetCameraSize(cameraSize);
            }

            Active.RegisterTouch();
        }

		public void SetCameraSize(Vector2 sizeLoad)
		{
            // Orthographic size is half the layout height divided by Setup.Retina, rounded to an
            // integer.
            Camera.main.orthographicSize = Mathf.RoundToInt( sizeLoad.y / 2.0f / ID.Setup.Retina );
            Camera.main.aspect = sizeLoad.x / sizeLoad.y;

            var screenSizeHalf = ScreenHalfSize;

            // Integer division counts only whole multiples: a half screen height of 768 and a
            // layout 640 high (half 320) give screenPerLayout 2 and layoutPerScreen 0, so views
            // are scaled by 0.5.
            int screenPerLayout = (int)screenSizeHalf.y / (Mathf.CeilToInt(sizeLoad.y / 2.0f));
            int layoutPerScreen = Mathf.CeilToInt(sizeLoad.y / 2.0f) / (int)screenSizeHalf.y;

            if (screenPerLayout > 1)
                Active.Scale(1.0f / screenPerLayout);

            if (layoutPerScreen > 1)
                Active.Scale(layoutPerScreen);

            #region Masshtaby Old

            //scale by size
            float screenAspect = screenSizeHalf.x / screenSizeHalf.y;

            //стандартное разрешение
            bool isStandardAspect = false;

            foreach (Vector2 size in aspectArray)
            {
                // Aspects compare as rounded hundredths: 1024x768 gives 133 and matches 4:3, and
                // 768x1024 gives 75 and matches its inverse.
                if (Mathf.RoundToInt( screenAspect * 100) == Mathf.RoundToInt(size.x / size.y * 100) ||
                    Mathf.RoundToInt( screenAspect * 100) == Mathf.RoundToInt(size.y / size.x * 100))
                {
                    isStandardAspect = true;
                    break;
                }
            }

            Vector2 relativeSize = screenSizeHalf;

            // Other aspects fit the layout inside the full screen: screen 1000x600 and layout
            // 960x640 give fitScale min(1.042, 0.9375) = 0.9375, a fitted 900x600, and 450x300
            // passed on.
            if (!isStandardAspect)
            {
                screenSizeHalf.x *= 2.0f;
                screenSizeHalf.y *= 2.0f;
                Debug.Log(screenSizeHalf.ToString() + sizeLoad);

                float fitScale = Mathf.Min(screenSizeHalf.x / sizeLoad.x, screenSizeHalf.y / sizeLoad.y);

                relativeSize = new Vector2(sizeLoad.x * fitScale, sizeLoad.y * fitScale);

                UpdateChildRelative(new Vector2(Mathf.CeilToInt(relativeSize.x * 0.5f), Mathf.CeilToInt(relativeSize.y * 0.5f)));
            }
            else
            {
                UpdateChildRelative(new Vector2(Mathf.CeilToInt(screenSizeHalf.x), Mathf.CeilToInt(screenSizeHalf.y)));
            }

			#endregion
		}
       
		/// <summary>
		/// Метод для BetterViewManager - выбор наилучшего размеров экрана
		/// </summary>
		/// <returns>
		/// Возвращает имя файла
		/// </returns>
		public static string FindBetterViewMngrXml(string fileName, DeviceClass dc, Vector2 size)
        {
			// The folder is read from disk under Application.dataPath, not through Resources.Load.
			string[] fileEntries = System.IO.Directory.GetFiles(Application.dataPath + "/Resources/UI/", fileName + "*.xml");
            if (fileEntries.Length == 0) return string.Empty;

            List<string> fileEntriesData = new List<string>();

            int cur = 0;

            List<int> deviceFiles = new List<int>();
            for (int i = 0; i < fileEntries.Length; i++)
            {
                // Removing fileName and ".xml" leaves a remainder like ".A.960.640", which splits
                // into "", "A", "960", "640". Files whose remainder contains the device class name
                // are preferred.
                string valueString = System.IO.Path.GetFileName(fileEntries[i]).Replace(fileName, string.Empty).Replace(".xml", string.Empty);
                fileEntriesData.Add(valueString);

                if (valueString.Contains(dc.ToString()))
                    deviceFiles.Add(i);
            }

            float screenAspect = size.x / size.y;
            // A file wins when its aspect difference is at most the smallest so far, starting at
            // 5.0, so later files win ties. If none passes, cur stays 0, the first file found.
            float minVal = 5.0f;

            List<int> exactAspectFiles = new List<int>();

			if (deviceFiles.Count > 0)
            {
                for (int i = 0; i < deviceFiles.Count; i++)
				{
					string[] valueString = fileEntriesData[deviceFiles[i]].Split('.');
					Vector2 valueRes = new Vector2(float.Parse(valueString[2]), float.Parse(valueString[3]));

                    if (Mathf.Abs(screenAspect - valueRes.x / valueRes.y) <= minVal)
					{
                        minVal = Mathf.Abs(screenAspect - valueRes.x / valueRes.y);

                        // A difference that rounds to 0 in thousandths counts as an exact aspect
                        // match.
                        if (Mathf.Round(minVal * 1000.0f) == 0)
                            exactAspectFiles.Add(deviceFiles[i]);

                        cur = deviceFiles[i];
					}
                        
                }
            }
            else
            {
				for( int i = 0; i < fileEntriesData.Count; i++ )
				{
					string[] valueString = fileEntriesData[i].Split('.');
					Vector2 valueRes = new Vector2(float.Parse(valueString[2]), float.Parse(valueString[3]));

					if (Mathf.Abs(screenAspect - valueRes.x / valueRes.y) <= minVal)
					{
						minVal = Mathf.Abs(screenAspect - valueRes.x / valueRes.y);

						if (Mathf.Round(minVal * 1000.0f) == 0 )
							exactAspectFiles.Add(i);

						cur = i;
					}

				}
			}
            //Last test trnary
            if (exactAspectFiles.Count >= 1)
            {
                // Among exact matches the width closest in ratio to the screen wins: for screen
                // width 1136 a 1136 wide file scores 0 and a 960 wide one about 0.155.
                float minWidthDiff = 50.0f;

                for( int i = 0; i < exactAspectFiles.Count; i++ )
                {
                    string[] valueString = fileEntriesData[exactAspectFiles[i]].Split('.');

                    if (Mathf.Abs(1.0f - float.Parse(valueString[2]) / size.x) <= minWidthDiff)
                    {
                        minWidthDiff = Mathf.Abs(1.0f - float.Parse(valueString[2]) / size.x);

                        cur = exactAspectFiles[i];
                    }
                }
            }
            return fileEntries[cur];
        }
        
		[Obsolete("VisualNode.ParentSize is deprecated, please use RelactiveNode instead.")]
		public void UpdateChildRelative(Vector2 cameraSize)
		{
			ReSortZOrder();
			// The base class re-sort places child nodes along z and resolves duplicate Uids.
			foreach ( VisualNode child in zOrderList )
			{
			}
		}
        #endregion
        
        #region Event Processor (Remove)
        /// <summary>
        /// Событие будет запущено для всех Button во всех View для movieclips точек
        /// </summary>
        /// <param name="fD">Функция(обработчик событий)</param>
        public void RegisterEventToAllView(NodeContainer.functionDelegate fD)
        {
            // Only views now in listView get the handler; each call adds it once more.
            foreach (var v in listView)
            {
                v.ButtonClickEvent += fD;
            }
        }

        #endregion

        #region Get - Set

		public void FindView()
		{
            // Each run calls InitializeChild again on every View found.
            listView.Clear();
			List<GameObject> childsGl = NodeContainer.GetAllChildren(transform, false);
			foreach (GameObject child in childsGl)
			{
				View v = child.GetComponent<View>();
				if (v != null)
				{
					listView.Add(v);
					v.InitializeChild();
				}
			}
		}

        public static Vector2 ScreenHalfSize
        {
            get
            {
                // In play mode halving is integer, so a width of 1081 gives 540; in the editor the
                // main camera's size and aspect are used.
                if (Application.isPlaying)
                {
                    return new Vector2(Screen.width/2, Screen.height/2);
                }

                return new Vector2(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
            }
        }

        public static Vector2 ScreenSize
        {
            get
            {
                if (Application.isPlaying)
                {
                    return new Vector2(Screen.width, Screen.height);
                }

                return new Vector2(Camera.main.orthographicSize * Camera.main.aspect * 2.0f, Camera.main.orthographicSize * 2.0f);
            }
        }

		public List<View> GetViewList()
		{
			return listView;
		}

		public View GetViewById(string id)
		{
			// string.CompareTo is culture-sensitive; null is returned when nothing matches.
			return listView.Find(x => x.Id.CompareTo(id) == 0 );
		}
        
        /// <summary>
        /// Показывает или скрывает view по индексу
        /// </summary>
        /// <param name="index"></param>
        /// <param name="show"></param>
        public void ShowView(int index, bool show)
        {
            listView[index].IsVisible = show;
        }

        public int CountView()
        {
            return listView.Count;
        }
        #endregion

       
        /// <summary>
        /// Called by the unity editor when this gameObject is selected.
        /// </summary>
        void OnDrawGizmosSelected()
        {
        }

        /// <summary>
        /// Draws the gizmos that appear when this gameObject is visible in the editor.
        /// </summary>
        void OnDrawGizmos()
        {
            DrawGizmos();
        }

		void DrawGizmos()
		{
			var screenSize = ScreenSize;
            Gizmos.color = Color.gray;
            Gizmos.DrawWireCube(new Vector3( 0, 0, 0 ), screenSize);
		}
		
	}
}
