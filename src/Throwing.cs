using UnityEngine;

/// <summary>
/// The ball in the hand. A swipe on it throws it with the swipe scaled by factor and uses one ball;
/// it comes back to the hand when it hits the creature, or by itself 3 seconds after the throw.
/// </summary>
public class Throwing : MonoBehaviour
{
    [HideInInspector]
    public float factor;

    private Vector3 _StartPosition;
    private Vector3 _SwipeStart;

    void Start()
    {
        _StartPosition = transform.position;
    }

    void OnMouseDown()
    {
        _SwipeStart = Input.mousePosition;
    }

    void OnMouseUp()
    {
        Cam _Cam = GameObject.Find("Core").GetComponent<Cam>();
        Vector3 _Swipe = Input.mousePosition - _SwipeStart;
        // Only an upward swipe throws, and only while a ball is left.
        if (_Cam._BallCounter <= 0 || _Swipe.y <= 0)
            return;

        // An upward swipe throws the ball forward as much as up.
        GetComponent<Rigidbody>().AddForce(new Vector3(_Swipe.x, _Swipe.y, _Swipe.y) * factor);
        _Cam._BallCounter -= 1;
        PlayerPrefs.SetInt("BallCounter", _Cam._BallCounter);
        Invoke("_ReturnBall", 3);
    }

    public void _ReturnBall()
    {
        CancelInvoke();
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        transform.position = _StartPosition;
    }
}
