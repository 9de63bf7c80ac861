using UnityEngine;

public class FlyInController : MonoBehaviour
{
    // Animation steps
    public float _findStep = 1f;
    public float _rotateStep = .1f;
    public float _yOffset = 1f;

    public GameObject _cameraPoint;
    public GameObject _cameraLookPoint;
    public GameObject _currentObject;
    public bool _fixedToCamera;

    private bool _isLeaving;
    private float _sinCycles;



    private static FlyInController instance;

    protected FlyInController()
    {
    }

    /// <summary>
    /// Found or created on first use; a created instance has no camera points and does not move
    /// its object until they are set.
    /// </summary>
    public static FlyInController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FlyInController>();

                if (instance == null)
                {
                    GameObject container = new GameObject("FlowController");
                    instance = container.AddComponent<FlyInController>();
                }
            }
            return instance;
        }
    }

     void Start()
    {
    
    }

    void Update()
    {
     
    }

    /// <summary>
    /// Runs after every Update so the object follows camera movement from the same frame. Does
    /// nothing until SetCurrent supplies an object and the camera points are set.
    /// </summary>
    public void LateUpdate()
    {
        if (!_currentObject || !_cameraPoint)
            return;

        if (!_isLeaving)
            FlyIn();
        else
            FlyOut();
    }

    private void FlyIn()
    {
        Vector3 offset = new Vector3(0f, _yOffset, 0f);
        // We actually do care about the object's current position
        Vector3 negativePosition = _currentObject.transform.position;
        Vector3 flyingPosition = (_cameraPoint.transform.position + offset);
        Vector3 objectPosition = _cameraLookPoint.transform.position + offset;
        Vector3 sinOffset = Vector3.zero;

        // Get the distance between the current position and the negative position
        float diff = Vector3.Distance(negativePosition, flyingPosition);

        // Find go towards the negative position? The hover zone also holds the 2.5 bob.

        if (Mathf.Abs(diff) > _findStep * 2 + 2.5f)
        {
            // Rotate the transform to look towards... ourselves?
            Quaternion _lookRotation = Quaternion.LookRotation(objectPosition - negativePosition);
            _currentObject.transform.rotation =
                Quaternion.Lerp(
                _currentObject.transform.rotation,
                _lookRotation, _rotateStep);

            // Reset sin Cycles
            sinOffset.y = 0f;
        }
        else
        {
            Quaternion _lookRotation = Quaternion.LookRotation(Camera.main.transform.position - negativePosition);
            // Sin cyles
            _sinCycles += Time.deltaTime;
            // The hover bobs 2.5 units up and down, one full cycle every 2π seconds of hovering.
            sinOffset.y = Mathf.Sin(_sinCycles) * 2.5f;

            // Keep facing the camera
            _currentObject.transform.rotation =
                Quaternion.Lerp(
                _currentObject.transform.rotation,
                _lookRotation, _rotateStep);
        }

        // Movement stuff
        _currentObject.transform.position = Vector3.MoveTowards(
            negativePosition, flyingPosition + sinOffset, _findStep);
        // END


    }

    private void FlyOut()
    {
        // The exit target is built only from the camera point's axes, measured from the world
        // origin. With world-aligned axes it is (-100,150,200). Movement stops once within
        // _findStep of it.
        Vector3 negativePosition = (-_cameraPoint.transform.right) * 100 + (_cameraPoint.transform.up) *150 + (_cameraPoint.transform.forward) * 200;
        // We actually do care about the object's current position
        Vector3 flyingPosition = _currentObject.transform.position;
        Vector3 objectPosition = _currentObject.transform.position;

        // Get the distance between the current position and the negative position
        float diff = Vector3.Distance(objectPosition, negativePosition);

        // Find go towards the negative position?
        if (Mathf.Abs(diff) >= _findStep * 1)
        {
            // Rotate the transform to look towards... ourselves?
            Quaternion _lookRotation = Quaternion.LookRotation(negativePosition - objectPosition);
            // Make sure that the camera is facing where the sign is supposed to be
            _currentObject.transform.rotation =
                Quaternion.Lerp(
                _currentObject.transform.rotation,
                _lookRotation, _rotateStep);

            // Move towards it
            _currentObject.transform.position = Vector3.MoveTowards(
                flyingPosition, negativePosition, _findStep);

        }
    }

    public void StartExit()
    {
        _isLeaving = true;
    }

    public void SetCurrent(GameObject obj, float yOffset = 0f)
    {
        _isLeaving = false;
        _yOffset = yOffset;
        // Put the current one offstage
        if (_currentObject)
            _currentObject.SetActive(false);

        _currentObject = obj;
		// The new object starts from the camera point's axes, measured from the world origin: with
		// world-aligned axes, (100,175,-450).
		if (_cameraPoint)
			_currentObject.transform.position = (_cameraPoint.transform.right) * 100 + (_cameraPoint.transform.up) * 175 + (-_cameraPoint.transform.forward) * 450;
        _currentObject.SetActive(true);
    }
}
