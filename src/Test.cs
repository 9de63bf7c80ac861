using UnityEngine;
/// <summary>
/// Shows how to attach enable and disable callbacks to a CleanTracker from outside the tracker
/// script.
/// </summary>
public class Test : MonoBehaviour
{
    public CleanTracker Tracker;

    // Use this for initialization
    void Start()
    {
        //set the on enable and on disable method via script
        //Creating the Delegates and having them coded into the Tracker is easier to code-maintain but this way is more dev-friendly, since you dont need to go into the tracker script to configure it every time.
        //because you can set on enable and set on disable after the Tracker has been initialized

        Tracker.Set_On_Enable(() =>
        {
            Debug.Log("I Am enabled");
        }, true);

        // The disable callback is set the same way as the enable callback.
        Tracker.Set_On_Disable(() =>
        {
            Debug.Log("I Am disabled");
        }, true);


    }

    void Update()
    {

    }
}
