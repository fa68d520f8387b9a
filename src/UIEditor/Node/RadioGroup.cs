/*
 * Makes its checkable children act as a radio group. Start registers every touchable IChecke child
 * and points its callback here. When a child reports a toggle, the previously current child is set
 * to UnChecked and the reporter becomes current.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.Node
{
	[ExecuteInEditMode()]
	public class RadioGroup : NodeContainer
	{
		#region Initialize
		// Use this for initialization
		void Awake ()
		{
			Initialize();
		}

		void Start()
		{
			FindChild ();
			foreach (ITouchable element in childTouch) {
				if (element is IChecke) {
					listCheckedElement.Add ((IChecke)element);
					((IChecke)element).SetCheckedAction (CallBackDelegate);
					// When several children start checked, the last one in childTouch order
					// becomes current.
					if (((IChecke)element).CheckedState == CheckboxState.Checked) {
						_currentElement = (ButtonBase)element;
					}
				}
			}
		}

		/// <summary>
		/// The same element toggling again is ignored, so the current choice is not unchecked by
		/// its own report.
		/// </summary>
		void CallBackDelegate(ICall bb)
		{
			if (_currentElement == bb) {
				return;
			}
			if (_currentElement != null) {
				((IChecke)_currentElement).CheckedState = CheckboxState.UnChecked;
			}
			_currentElement = bb;
		}

		#endregion
		
		[SerializeField]
		private ICall _currentElement = null;
		[SerializeField]
		private List<IChecke> listCheckedElement = new List<IChecke>();
		
		// Properties
		public ICall CurrentElement {
			get { return _currentElement; }
			set { _currentElement = value; }
		}
	}
}
