/*
 * Runs one popup that drifts up and fades out. Awake hides the object with lifetime 1 and no
 * decay. Create logs the message, stores the decay rate and type, and shows the object. Update
 * then moves it up by moveSpeed and lowers lifetime and the Image alpha by decayRate per second,
 * and destroys the object once lifetime reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBox : MonoBehaviour
{
    public enum MessageType
    {
        MSG_Normal,
        MSG_Success,
        MSG_Error
    }

    MessageType type;

    float decayRate;
    float lifetime;
    public float moveSpeed = 0.1f;
    // Use this for initialization
    void Awake()
    {
        // Set all of the pertinent values
        gameObject.SetActive(false);
        lifetime = 1.0f;
        decayRate = 0.0f;
        type = MessageType.MSG_Normal;
    }

    // Update is called once per frame
    void Update()
    {
        // Make this box disappear over time
        lifetime -= decayRate * Time.deltaTime;
        Color colour = gameObject.GetComponent<Image>().color;
        // With the default decay of 0.05, lifetime goes from 1 to 0 in 20 seconds.
        if (lifetime <= 0)
        {
            colour.a = 0.0f;
            Destroy(gameObject);
        }
        else
        {
            gameObject.transform.Translate(0, moveSpeed * Time.deltaTime, 0);
            colour.a -= decayRate * Time.deltaTime;
        }
        gameObject.GetComponent<Image>().color = colour;
    }

    public void Create(string message, float decay = 0.05f, PopupBox.MessageType msgType = PopupBox.MessageType.MSG_Normal)
    {
        lifetime = 1.0f;

        decayRate = decay;
        type = msgType;
        Debug.Log("[Popup Box] : " + message);
        gameObject.SetActive(true);
    }
}
