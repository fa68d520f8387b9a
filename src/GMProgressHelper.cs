/*
 * Holds an inspector-set progress file name and returns "GMMergedLocalProgress.xml" instead when
 * that name is null or empty.
 */
using UnityEngine;

public class GMProgressHelper : MonoBehaviour
{
	
	[SerializeField]
	string	_localProgressFileName;

	public string LocalProgressFileName{
		get { 
			if(_localProgressFileName==null || _localProgressFileName.Length==0) {
				return "GMMergedLocalProgress.xml";
			}
			else
				return _localProgressFileName;
		}		
		set { _localProgressFileName = value; }
	}

}
