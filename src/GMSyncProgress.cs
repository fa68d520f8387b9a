/*
 * Adds no members to GMSyncHelper, and its attribute makes Unity attach a GMProgressMngr to the
 * same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(GMProgressMngr))]
public class GMSyncProgress: GMSyncHelper 
{
   
}
