/*
 * Sends statistics events, where each public method forwards its own name and a variables
 * hashtable from GMStatistics to the delegate's sendHandlerMethodEvent. The event name comes from
 * MethodInfo.GetCurrentMethod().Name at run time, so renaming a method changes the name that gets
 * sent. Every method goes through statisticsDelegate, so it must be assigned before the first
 * call.
 */
using UnityEngine;
using System.Reflection;

public class GMStatisticEventsHandler
{
    /// <summary>
    /// Receives every event, and a null value makes each Send method throw a
    /// NullReferenceException.
    /// </summary>
    public GMStatistics statisticsDelegate;

    public void SendLevelUpEvent()
    {
        // Sends the name "SendLevelUpEvent" and a fresh hashtable from the static
        // GMStatistics.GetVariablesHashtable; the other eight methods repeat this pattern.
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendCapacityDripEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendMultiSessionTime()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendHintUseEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendAdKeyCheckEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendWastedEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendBuyItemEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendIdleStatusEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }

    public void SendEnergyStatusEvent()
    {
        statisticsDelegate.sendHandlerMethodEvent(MethodInfo.GetCurrentMethod().Name, GMStatistics.GetVariablesHashtable());
    }
}
