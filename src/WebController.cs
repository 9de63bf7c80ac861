/*
 * Posts one text message as the form field u_msg to scriptURL and hands the parsed reply to a
 * callback. Instance adds a carrier object on first use. Awake keeps the first instance across
 * scene loads and destroys any later one. The reply is split on '#': a first part of "1" reports
 * the second part as success, "0" reports it as failure, and anything else reports the first part
 * as failure.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WebController : MonoBehaviour
{
    public delegate void ResponseCallback (string msg, bool success);

    private static WebController m_instance;

    public string scriptURL = "http://203.0.113.10/fairies/AddContact.php";

    private WebController()
    {
    }

    public static WebController Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject obj = new GameObject ();
                m_instance = obj.AddComponent<WebController> ();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        if (!m_instance)
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
    }

    public void SendMessage(string msg, ResponseCallback callback)
    {
        StartCoroutine(SendNetMessage(msg, callback));
    }

    IEnumerator SendNetMessage (string msg, ResponseCallback callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("u_msg", msg);

        byte[] rawData = form.data;


        Debug.Log("[Web Controller] Sending data...");
        WWW w = new WWW(scriptURL, rawData, form.headers);
        yield return w;
        Debug.Log(w.text);

        // "1#Saved" gives success with "Saved"; a bare "1" or "0" leaves one element, so
        // messages[1] throws and the catch reports a corrupt-message failure.
        try
        {
            string[] messages = w.text.Split('#');
            switch (messages[0])
            {
                case "0":
                    callback(messages[1], false);
                    break;
                case "1":
                    callback(messages[1], true);
                    break;
                default:
                    callback(messages[0], false);
                    Debug.LogError("UNKNOWN MESSAGE ERROR: " + messages[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            callback("CORRUPT MESSAGE ERROR: " + e.Message, false);
        }
    }
}
