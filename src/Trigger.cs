/*
 * Countdown component: after StartTrigger, Update subtracts frame time from interval each frame,
 * and once it reaches zero it stops, raises trigEvent with id, and destroys the object named
 * "trigger_" plus id.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{

    private bool status;
    public float interval;
    public int id;

    public Trigger(float interv) { 
       interval=interv;
    }

    public delegate void EventHandler(UnityEngine.Object sender, System.EventArgs eventArgs,int number);

    public event EventHandler trigEvent;

    public void StartTrigger() {
        status = true;
    }

    public void StopTrigger() {
        status = false;
    }

    public bool GetStatus() {
        return status;
    }

    void Update() {

        if (status)
        {
            interval -= Time.deltaTime;
            if (interval <= 0)
            {
                status = false;
                //invoke event
                if (trigEvent!=null)
                trigEvent(this,null,id);
                // Interval is never reset, so calling StartTrigger again fires on the next frame.
                Destroy(GameObject.Find("trigger_" + id.ToString()));
            }
        }

    }

    public void DestroyTrigger() {
        StopTrigger();
        Destroy(GameObject.Find("trigger_"+id));
    }
}
