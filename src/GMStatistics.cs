using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Sends the statistic events of GMStatisticEventsHandler to FuseBoxx.
/// </summary>
public class GMStatistics
{
	/// <summary>
	/// Configured events. An entry whose eventDelegateName is the handler's method is sent as
	/// eventName with its one parameter; a method with no entry is sent under its own name with
	/// every variable.
	/// </summary>
	public List<GMStatisticEvent> statisticEvents = new List<GMStatisticEvent> ();

	public void sendHandlerMethodEvent(string methodName, Hashtable variables)
	{
		bool configured = false;
		foreach (GMStatisticEvent statisticEvent in statisticEvents) {
			if (statisticEvent.eventDelegateName != methodName) {
				continue;
			}
			configured = true;
			Hashtable parameter = new Hashtable ();
			parameter [statisticEvent.parameterVarName] = ParameterValue (statisticEvent, variables [statisticEvent.parameterVarName]);
			FuseBoxx.RegisterEvent (statisticEvent.eventName, parameter);
		}
		if (!configured) {
			FuseBoxx.RegisterEvent (methodName, variables);
		}
	}

	/// <summary>
	/// A number is sent as the name of the first range whose rangeValue it is below, or of
	/// parameterEndRange when it is below none; a text, or an event without ranges, sends the
	/// value itself.
	/// </summary>
	static object ParameterValue(GMStatisticEvent statisticEvent, object value)
	{
		if (statisticEvent.parameterRanges == null || statisticEvent.parameterRanges.Count == 0 || value is string) {
			return value;
		}
		float number = Convert.ToSingle (value);
		foreach (GMStatisticsRange range in statisticEvent.parameterRanges) {
			if (number < range.rangeValue) {
				return range.rangeName;
			}
		}
		return statisticEvent.parameterEndRange.rangeName;
	}

	/// <summary>
	/// GMDataMngr.GameProgress's fields by name.
	/// </summary>
	public static Hashtable GetVariablesHashtable()
	{
		Hashtable variables = new Hashtable ();
		foreach (FieldInfo field in typeof(GMProgress).GetFields ()) {
			variables [field.Name] = field.GetValue (GMDataMngr.GameProgress);
		}
		return variables;
	}
}
