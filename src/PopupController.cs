/*
 * Creates popup boxes on demand through a lazily resolved singleton. Instance returns the cached
 * controller if there is one. Otherwise it uses one found in the scene, or adds a controller to a
 * new object. ShowMessage builds an object with an Image and a PopupBox, starts it through Create,
 * and adds it to a list whose count it logs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    private System.Collections.Generic.List<GameObject> boxes;
    private static PopupController instance;

    protected PopupController()
    {
        boxes = new System.Collections.Generic.List<GameObject>();
    }

    public static PopupController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PopupController>();
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "PopupController";
                    instance = obj.AddComponent<PopupController>();
                }
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowMessage(string msg, float speed = 0.05f, PopupBox.MessageType type = PopupBox.MessageType.MSG_Normal)
    {
        GameObject newBox = new GameObject();
        newBox.name = "Popup Box";
        newBox.AddComponent<Image>();
        newBox.AddComponent<PopupBox>();
        // AddComponent runs PopupBox's Awake at once, which deactivates the new object; Create
        // then sets its values and activates it again.
        newBox.GetComponent<PopupBox>().Create(msg, speed, type);
        boxes.Add(newBox);

        Debug.Log("There are " + boxes.Count + " active popup boxes...");
    }
}
