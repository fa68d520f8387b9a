/*
 * Keeps a SettingProject value that Unity serializes with this component.
 */
using UnityEngine;

public class SettingProjectGo : MonoBehaviour {

	[SerializeField]
	public SettingProject _setting;
}
