using System;
using System.Collections.Generic;
using UIEditor;
using UIEditor.ID;
using UIEditor.IO;
using UIEditor.Node;
using UIEditor.Util;

using System.Timers;
using UIEditor.Core;
using UnityEngine;

namespace UIEditor
{
    /// <summary>
    /// Debug info для просмотра информации о свойствах объектов (которые проще вывести чем текст)
    /// 
    /// Использоование:
    /// debugInfo.Add(gameObject, "Touch.Root.Name"); или через ShowField
    /// 
    /// </summary>
	public class DebugInfo : MonoBehaviour, ITouchable
	{
	    private bool isVisible;

        private bool isRegisterInTouch;

	    public class DebugStructInfo
	    {
	        public GameObject _object;
	        public string propertyPath;

	        /// <summary>
	        /// Resolved again on every read. A null result reads as an empty string.
	        /// </summary>
	        public string Value
	        {
	            get
	            {
                    return Convert.ToString(PropertyResolver.GetPropertyValueFromString(_object, propertyPath));
	            }
	        }
	    }
        public List<DebugStructInfo> listField = new List<DebugStructInfo>();
	    public Dictionary<string, string> _showField = new Dictionary<string, string>();
		
		// Update is called once per frame
		void Update ()
		{
		    if (!IsVisible)
		        return;
            
            foreach (var dStructInfo in listField)
		    {
		        var prop = dStructInfo.Value; 
		    }
		}

	    private bool IsVisible
	    {
	        set { isVisible = value; }
	        get { return isVisible; }
	    }

        private string password = String.Empty;
        void OnGUI()
		{
		    if (!IsVisible)
		        return;
            
            // Close button 40 pixels from the right edge.
            if (GUI.Button(new Rect(Screen.width - 40, 10, 30, 30), "X"))
            {
                IsVisible = false;
            }

            // Rows start at y 60, 25 pixels apart, watched properties before ShowField entries.
            Rect bounds = new Rect(0, 60, 460, 25);
		    foreach (var dStructInfo in listField)
		    {
		        GUI.Label(bounds, dStructInfo._object.name + "->" + dStructInfo.propertyPath + " : " + dStructInfo.Value);
                bounds.y += 25;
		    }

            foreach (var shownField in _showField)
            {
                GUI.Label(bounds, shownField.Key + " : " + shownField.Value);
                bounds.y += 25;
            }
		}

        /// <summary>
        /// Adds or overwrites, so the last value given for a name is shown.
        /// </summary>
        public void ShowField(string name, string val)
        {
            if (_showField.ContainsKey(name))
            {
                _showField[name] = val;
                return;
            }
            _showField.Add(name, val);
        }

		public void Add(GameObject _object, string _path)
		{
            // Touch registration happens only once, on the first Add, at priority 99. Until then
            // no touch pattern is recorded.
            if (!isRegisterInTouch)
            {
                isRegisterInTouch = true;
                TouchProcessor.Instance.AddListener(this, 99);
            }

            listField.Add(new DebugStructInfo() { _object = _object, propertyPath = _path });
		}

        #region "ITouchable"
        public Bounds GetTouchableBound()
        {
            return new Bounds();
        }

        /// <summary>
        /// Every point counts as inside.
        /// </summary>
        public bool IsPointInBound(Vector2 point)
        {
            return true;
        }

        public bool IsTouchable
        {
            get { return true; }
            set { }
        }
        public bool TouchBegan(Vector2 touchPoint)
	    {
	        // While the overlay is shown, touches are not recorded.
	        if (IsVisible)
	            return false;

            // Each touch appends two characters, the sign of x then the sign of y. A buffer of 10
            // or more, or one holding a touch with non-negative y, is cleared before the next
            // touch, so the pattern is at most five touches.
            if (password.Length >= 10  || password.Contains("*"))
                password = string.Empty;

	        if (touchPoint.x < 0)
                password += "-";
            else
                password += "+";

            if (touchPoint.y < 0)
                password += "/";
            else
                password += "*";

	        if (password == "-/-/+/+/-/")
	        {
	            IsVisible = true;
                password = string.Empty;
	        }

	       
	        // Returns false in every case, including a match.
	        return false;
	    }

        public bool TouchMove(Vector2 touchPoint)
        {
            return false;
        }

        public void TouchEnd(Vector2 touchPoint)
        {
            return;
        }

        public void TouchCancel(Vector2 touchPoint)
        {
            return;
        }
        #endregion
    }
}
