using UnityEngine;

/// <summary>
/// Runs the callbacks that are set from outside when the tracker's object is enabled and disabled.
/// </summary>
public class CleanTracker : MonoBehaviour
{
    private System.Action On_Enable;
    private System.Action On_Disable;

    /// <summary>
    /// replace drops the callback set before; otherwise both run.
    /// </summary>
    public void Set_On_Enable(System.Action callback, bool replace)
    {
        On_Enable = replace ? callback : On_Enable + callback;
    }

    public void Set_On_Disable(System.Action callback, bool replace)
    {
        On_Disable = replace ? callback : On_Disable + callback;
    }

    void OnEnable()
    {
        if (On_Enable != null)
            On_Enable();
    }

    void OnDisable()
    {
        if (On_Disable != null)
            On_Disable();
    }
}
