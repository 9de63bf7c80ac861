/*
 * Plays the splash. Update fades both images in together while the load image grows from scale 0.
 * SetDone waits two seconds before switching Update to fading out. Once alpha reaches zero, a
 * half-second wait calls FlowController.SplashFinished. _done makes sure that call is scheduled
 * only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashController : MonoBehaviour {
    public Image _loadImg;
    public Image _jamImg;

    bool _loaded;
    bool _done;

    public float _loadRate = 75.0f;
    float _scale;
	// Use this for initialization
	void Start () {
        Color col = new Color(1, 1, 1, 0);

        _loaded = false;
        _done = false;
        _loadImg.color = col;
        _jamImg.color = col;
        _scale = 0;
        _loadImg.rectTransform.localScale = new Vector3(_scale, _scale, _scale);
    }
	
	// Update is called once per frame
	void Update () {
        Color col = _loadImg.color;
        Color col2 = _jamImg.color;

        if (!_loaded)
        {
            // With _loadRate at 75, alpha gains 0.75 per second, so the images are fully opaque
            // after about 1.33 seconds and stay at 1 until the fade-out.
            col.a = Mathf.Clamp01(col.a + (_loadRate / 100.0f) * Time.deltaTime);
            col2.a = col.a;
            _loadImg.color = col;
            _jamImg.color = col2;

            // Scale grows by _loadRate/150 per second, 0.5 per second at 75, so it reaches 1 after
            // about 2 seconds; the check comes before the add, so the last step can end slightly
            // above 1.
            if(_scale < 1.0f)
            {
                _scale += (_loadRate / 150.0f) * Time.deltaTime;
            }

            _loadImg.rectTransform.localScale = new Vector3(_scale, _scale, _scale);
        }
        else
        {
            col.a -= (_loadRate / 100.0f) * Time.deltaTime;
            col2.a = col.a;
            _loadImg.color = col;
            _jamImg.color = col2;

            if (col.a <= 0 && !_done)
            {
                _done = true;
                StartCoroutine(DoWait(0.5f));
            }
        }
    }

    public void SetDone()
    {
        StartCoroutine(DoWait2(2.0f));
    }

    IEnumerator DoWait2(float time)
    {
        yield return new WaitForSeconds(time);
        _loaded = true;
    }

    IEnumerator DoWait(float time)
    {
        yield return new WaitForSeconds(time);
        FlowController.Instance.SplashFinished();
    }
}
