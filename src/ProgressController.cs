/*
 * Shows or hides the splat for counter id to mark it complete or not; id must be a valid index
 * into both arrays, which start with six slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressController : MonoBehaviour { 
    public Text[] _counters = new Text[6];
    public GameObject[] _counterSplats = new GameObject[6];
    // Use this for initialization
    void Start()
    {
    }

    public void SetCounter(int id, bool completed)
    {
        Color col = _counters[id].color;
        if (completed)
        {
            _counterSplats[id].SetActive(true);
        }
        else
        {
            _counterSplats[id].SetActive(false);
        }
    }
}
