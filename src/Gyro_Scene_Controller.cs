/*
 * Switches the tracker between its AR configuration and a gyro mode, moving the mesh between the
 * AR camera and the tracker. VR records the tracker, mesh and point, parents the mesh to the
 * camera and picks a tracking configuration from FlowController.Gyro_On. After
 * Gyro_Initialize_Timer seconds it re-attaches the mesh to the tracker and fires On_Gyro. VR_Mode
 * makes VR ignore further calls until AR clears it; AR also cancels a pending delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
// Metaio
using metaio;


public class Gyro_Scene_Controller : MonoBehaviour {


	public Transform Mesh;
    public Transform Point;
    public Transform Tracker;
	public GameObject AR_Camera;

	public delegate void Metaio_Callback();
	/// <summary>
	/// FlowController assigns OnMetaioDone and OnMetaioStart here; both are null-checked before
	/// use.
	/// </summary>
	public Metaio_Callback On_Gyro;
    public Metaio_Callback On_AR_Start;

    public GameObject Reset_Butto;
	private System.Action Position_For_Gyro;

    private bool VR_Mode = false;

    public float Gyro_Initialize_Timer = 3f;
	// Use this for initialization
	void Start () 
	{
		// The delayed gyro step is set here, so VR must run after Start.
		Position_For_Gyro = Gyro_Pos_Reset; 
	}

	void Gyro_Pos_Reset()
	{
		
        // Zeroes the mesh's position and world rotation before it is re-attached and On_Gyro is
        // raised.
        Mesh.gameObject.SetActive(true);
		Reset_ButY2();
		Attach_To_Tracker ();
		if(On_Gyro != null )
			On_Gyro.Invoke();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    public void VR(Transform _Tracker, Transform _Mesh, Transform _Point)
    {
        if (!VR_Mode)
        {
            if (On_AR_Start != null)
                On_AR_Start.Invoke();

            Tracker = _Tracker;
            Mesh = _Mesh;
            Point = _Point;
            
            VR_Mode = true;
            Attach_To_Camera();

            Orientation();

            StartCoroutine(Wait_And_Do(Gyro_Initialize_Timer, Position_For_Gyro));
        }
    }

	void Attach_To_Camera()
	{ 
		Mesh.parent = AR_Camera.transform;
	}
	void Attach_To_Tracker()
	{
        // localPosition is zeroed after parenting so the mesh sits on the tracker's origin.
        Mesh.parent = Tracker;
        Mesh.transform.localPosition = Vector3.zero;
	}
	void Detach()
	{
		Mesh.parent = null;
	}

	IEnumerator Wait_And_Do(float Wait_S, System.Action action)
	{
		yield return new WaitForSeconds (Wait_S);
		action ();
	}

	void Allign_Camera()
	{
		Reset_ButY2 ();
		Attach_To_Tracker ();
        Reset_Butto.SetActive(true);
    }

    /// <summary>
    /// Loads the ORIENTATION configuration when the gyro is on, otherwise an empty configuration
    /// name.
    /// </summary>
    public void Orientation()
    {
        if (FlowController.Instance.Gyro_On)
        {
            metaio.MetaioSDKUnity.setTrackingConfigurationFromAssets("ORIENTATION");
        }
        else
            metaio.MetaioSDKUnity.setTrackingConfigurationFromAssets(string.Empty);
    }

	void Reset_ButY()
	{
		Mesh.localPosition = Vector3.zero;
		Mesh.localEulerAngles = Vector3.zero;
	}

    void Reset_ButY2()
    {
        Mesh.localPosition = Vector3.zero;
        Mesh.eulerAngles = Vector3.zero;
    }

    void Reset_All()
    {
        Mesh.localPosition = Vector3.zero;
        Mesh.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Lets the screen sleep again and clears VR_Mode so the next VR call is accepted. A gyro delay
    /// still running is dropped, and the mesh is reset and hidden until the next one ends.
    /// </summary>
    public void AR()
    {
        StopAllCoroutines();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        VR_Mode = false;
        // Restores the main tracker configuration before the mesh is reset.
        metaio.MetaioSDKUnity.setTrackingConfigurationFromAssets("Main_Tracker.xml");
        if (Mesh != null)
        {
            Mesh.localPosition = new Vector3(0, 0, 0);
            Mesh.localEulerAngles = new Vector3(0, 0, 0);
            Mesh.gameObject.SetActive(false);
        }
        Reset_Butto.SetActive(false);
    }
}
