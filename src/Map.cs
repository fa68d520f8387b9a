/*
 * Stores key/value pairs in two parallel lists that Unity can serialize, so index i of the key
 * list always pairs with index i of the value list. Add either overwrites the value of an existing
 * key in place or appends a new pair at the end. Lookups go through IndexOf, so each one scans the
 * keys in order. The object-typed members cast their arguments to K and V and forward to the typed
 * members. The small subclasses at the top close the generic type over fixed key and value types,
 * so fields can be declared with a non-generic type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class MapButtonStateSprite : Map<UIEditor.Node.ButtonState,Sprite>{}

[Serializable]
public class MapButtonStateListVN : Map<UIEditor.Node.ButtonState, List<UIEditor.Node.VisualNode>> { }

[Serializable]
public class MapStringSprite : Map<string, Sprite> { }

[Serializable]
public class MapButtonStateRect : Map<UIEditor.Node.ButtonState, Rect> { }

[Serializable]
public class MapButtonStateBounds : Map<UIEditor.Node.ButtonState, Bounds> { }

[Serializable]
public class MapStringString : Map<string, string> { }

[Serializable]
public class MapStringAnimationClip : Map<string, AnimationClip> { }

[Serializable]
public class Map<K,V> : IMap
{
	/// <summary>
	/// Every add and remove changes both lists at the same index, and Count reads the key list
	/// alone.
	/// </summary>
	[SerializeField]
	protected List<K> keyList = new List<K>();
	[SerializeField]
	protected List<V> valueList = new List<V>();

	private K itemKey;
	private V itemValue;

	private bool isFixedSize;
	private bool isReadOnly;

	public bool IsFixedSize{
		get{
			return this.isFixedSize;
		}
	}

	public bool IsReadOnly{
		get{
			return this.isReadOnly;
		}
	}

	public ICollection Keys{
		get{
			return this.keyList;
		}
	}

	public ICollection Values{
		get{
			return this.valueList;
		}
	}

	/// <summary>
	/// A key or value of the wrong type throws InvalidCastException at the cast, before the map
	/// changes.
	/// </summary>
	public void Add(object key, object value){
		this.Add((K)key, (V)value);
	}

	public bool IsValueSetForKey(object key)
	{
		return this.IsValueSetForKey((K) key);
	}

	/// <summary>
	/// The setter goes through Add, so assigning to a present key overwrites its value and
	/// assigning to a new key appends a pair.
	/// </summary>
	public object this[object key]{
		get{
			return this.GetValue((K)key);
		}
		set{
			this.Add(key, value);
		}
	}

	public IDictionaryEnumerator GetEnumerator(){
		 return null;
	}

	public void Clear(){
		this.keyList.Clear();
		this.valueList.Clear();
	}

	public int Count{
		get{
			return this.keyList.Count;
		}
	}

	public void Remove(object key){
		this.Remove((K)key);
	}

	
	public bool IsSynchronized{
		get{
			return false;
		}
	}

	public object SyncRoot{
		get{
			return null;
		}
	}

	public void CopyTo(Array array, int index){
	}

	private bool ContainsKey(K key)
	{
		return this.keyList.Contains(key);
	}

	/// <summary>
	/// Removes at one index from both lists, keeping the pairs aligned; a missing key leaves the
	/// map unchanged and returns false.
	/// </summary>
	public bool Remove(K key)
	{
		if(this.keyList.Contains(key))
		{
			int index = this.keyList.IndexOf(key);
			this.valueList.RemoveAt(index);
			this.keyList.RemoveAt(index);
			return true;
		}
		return false;
	}

	public V this[K key]
	{
		get
		{
			return this.GetValue(key);
		}
		set
		{
			this.Add(key, value);
		}
	}

	/// <summary>
	/// Keys "a" and "b" with values 1 and 2 give "a:1;b:2;", and an empty map gives an empty
	/// string.
	/// </summary>
	public override string ToString()
	{
		string tempString = string.Empty;
		for (int i = 0; i < this.keyList.Count; i++)
		{
			tempString += this.keyList[i].ToString() + ":" + this.valueList[i].ToString() + ";";
		}
		return tempString;
	}

	/// <summary>
	/// A present key keeps its position and only its value changes; a new key goes to the end, so
	/// insertion order is kept.
	/// </summary>
	public void Add(K key, V value)
	{
		if (ContainsKey(key))
		{
			this.valueList[this.keyList.IndexOf(key)] = value;
			return;
		}
		else
		{
			MonoBehaviour.print("ADD");
			this.keyList.Add(key);
			this.valueList.Add(value);
			return;
		}
	}

	/// <summary>
	/// A missing key makes IndexOf return -1, and indexing with -1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public V GetValue(K key)
	{
		return this.valueList[this.keyList.IndexOf(key)];
	}
	public V GetValue(int index)
	{
		return this.valueList[index];
	}
	public K GetKey(int index)
	{
		return this.keyList[index];
	}

	public V FindValue(Predicate<V> match)
	{
		return this.valueList.Find(match);
	}

	/// <summary>
	/// Replaces all contents; key.Count sets the number of pairs, so value needs at least that many
	/// items, and a repeated key keeps its last value.
	/// </summary>
	public void SetList(IList key, IList value)
	{
		this.Clear();
		for (int i = 0; i < key.Count; i++)
		{
			this.Add(key[i], value[i]);
		}
	}

	public Type GetValueType()
	{
		return typeof (V);
	}

	public Type GetKeyType()
	{
		return typeof (K);
	}

	/// <summary>
	/// Replaces all contents, adding pairs in the dictionary's enumeration order.
	/// </summary>
	public void SetDictionary(Dictionary<object, object> dict){
		this.Clear();
		foreach(KeyValuePair<object, object> pair in dict){
			this.Add(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Builds a new dictionary on each call, so later edits to it do not reach this map.
	/// </summary>
	public Dictionary<object, object> ToDictionary(){
		Dictionary<object, object> dict = new Dictionary<object, object>();
		for(int i=0; i<this.keyList.Count; ++i){
			dict.Add(this.keyList[i], this.valueList[i]);
		}
		return dict;
	}

	public bool IsValueSetForKey(K key)
	{
		// True only if the key is present, its index lies inside the value list, and that value is
		// not null; for a non-nullable value type V the null test always passes.
		return this.keyList.Contains(key) && this.keyList.IndexOf(key) < this.valueList.Count && this.valueList[this.keyList.IndexOf(key)] != null;
	}

	/// <summary>
	/// Builds a new map and casts every pair, so a key or value of the wrong type throws
	/// InvalidCastException.
	/// </summary>
	public static explicit operator Map<K, V>(Dictionary<object, object> value)
	{
	    Map<K, V> map = new Map<K, V>();
        foreach(KeyValuePair<object, object> pair in value)
	    {
            map.Add((K)pair.Key, (V)pair.Value);
	    }

	    return map;
	}

}
