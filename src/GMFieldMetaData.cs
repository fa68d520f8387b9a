using System;
using UnityEngine;

/// <summary>
/// Describes one data field. checkFlag and serverConfigured are NonSerialized, so they are false
/// after deserialization and must be set again.
/// </summary>
[Serializable]
public class GMFieldMetaData
{
	public string name;
	public string typeString;

	/// <summary>
	/// The type from XML's typeString.
	/// </summary>
	public Type type;

	/// <summary>
	/// Flag for serialization process (define if field should be serialized).
	/// </summary>
	public bool isSerialized;

	/// <summary>
	/// Flag for serialization process (define if field should be encrypted).
	/// </summary>
	public bool isCrypted;

	/// <summary>
	/// Flag for synchronization process, used in "SyncConfigs" database logic
	/// </summary>
	public GMSyncHelper.syncType fieldSyncType = GMSyncHelper.syncType.dontMerge;

	/// <summary>
	/// Flag that checks validity of this meta-data compare to type from XML.
	/// </summary>
	[NonSerialized] 
	public bool checkFlag;

	/// <summary>
	/// Flag that weberver "syncConfig" has field named as in this MetaData...
	/// </summary>
	[NonSerialized] 
	public bool serverConfigured;
}
