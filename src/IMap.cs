/*
 * Contract for map wrappers exchanged as object dictionaries or as parallel key and value lists,
 * and reporting their key and value types.
 */
using System.Collections;
using System.Collections.Generic;

public interface IMap
{
	Dictionary<object, object> ToDictionary();

	void SetDictionary(Dictionary<object, object> dict);

	System.Type GetValueType();

	System.Type GetKeyType();

	void SetList(IList key, IList value);
}
