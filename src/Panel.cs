/*
 * Wraps a UI panel whose visibility flag is set through the isShow property. Awake can stretch the
 * RectTransform to its anchors and then applies startShow. hide deactivates the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
    public CanvasGroup _canvasGroup;
    public bool startShow;

    private bool _isShow;
    public bool isShow
    {
        set
        {
            // show runs only when the flag changes from false to true, but hide runs on every
            // false assignment, even when the panel is already hidden.
            if (value && _isShow != value)
            {
                show();
            }
            else if (!value)
            {
                hide();
            }
            _isShow = value;
        }

        get
        {
            return _isShow;
        }
    }

    // for use ui Resolution
    public bool autoZero = true;

    public void Awake()
    {
        RectTransform rt = GetComponent<RectTransform>();
        if(autoZero){
            Vector2 v = new Vector2(0f, 0f);
            // Zero offsets make the rect's edges sit exactly on its anchors.
            rt.offsetMin = v;
            rt.offsetMax = v;
        }

        isShow = startShow;
    }

    public void Start()
    {

    }

    public void show()
    {
        _isShow = true;
    }

    public void hide()
    {
        gameObject.SetActive(false);
        _isShow = false;
    }
}
