/*
 * Serializable statistics event settings: the delegate, parameter variable and parameter type are
 * each kept as a name plus an index, alongside named value ranges.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GMStatisticEvent
{

	public string eventName;

	public string eventDelegateName;
	public int eventDelegateIndex;

	public string parameterVarName;
	public int parameterVarIndex;

	public string parameterTypeName;
	public int parameterTypeIndex;

	public List<GMStatisticsRange> parameterRanges;
	public GMStatisticsRange parameterEndRange;

}

[Serializable]
public class GMStatisticsRange
{

	public string rangeName;
	public float rangeValue;

}
