/*
 * A catchable object that appears in front of the player and shares its settings and state with
 * the Cam component on the object named "Core". Until the player clicks it, it counts down
 * _TimeLife seconds, then clears Cam's _isSpawn and removes itself. While it exists, it spawns
 * floating text lines from Cam's list at random intervals. Ball hits catch it on the third hit: it
 * records and saves the unlock, plays effects and opens the info panel. Earlier hits only return
 * the ball.
 */
using UnityEngine;

public class CatchObject : MonoBehaviour
{
    public GameObject _Player;
    public GameObject _Pic;

    public float _TimeLife;
    private float _Counter;
    private bool _Found;

    public int _Id;
    GameObject _Core;

    private float _TextTimer;
    public GameObject _3DText;
    
    void Start()
	{
        // Start needs an object tagged "Player" and one named "Core" to exist, and it turns the
        // picture toward the player only once.
        _Player = GameObject.FindGameObjectWithTag("Player");
        _Core = GameObject.Find("Core");
        _Pic.transform.LookAt(_Player.transform);
	}

	void Update()
    {
        // The timeout runs only until OnMouseUp sets _Found, so a clicked object stays until it is
        // caught.
        if (_Found == false)
        {
            _Counter += Time.deltaTime;
            if (_Counter >= _TimeLife)
            {
                _Counter = 0;
                _Core.GetComponent<Cam>()._isSpawn = false;
                Destroy(this.gameObject);
            }
        }
        

        _TextTimer += Time.deltaTime;
        // The threshold is re-rolled every frame within one second either side of _ObjectTextRate.
        // With a rate of 3, text appears once the timer passes a roll between 2 and 4.
        if (_TextTimer >= Random.Range(_Core.GetComponent<Cam>()._ObjectTextRate-1, _Core.GetComponent<Cam>()._ObjectTextRate+1))
        {
            var _Temp = Instantiate(_3DText, this.transform.position + new Vector3(0, 0.7f, 0), Quaternion.identity);
            // Integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
            _Temp.GetComponent<TextMesh>().text = _Core.GetComponent<Cam>()._ObjectText[Random.Range(0,_Core.GetComponent<Cam>()._ObjectText.Length)];   
            _Temp.GetComponent<TextMesh>().fontSize = (int)_Core.GetComponent<Cam>()._ObjectTextSize;
            _TextTimer = 0;
        }
	}

    private int _CatchCount = 0;

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Ball")
        {
            _CatchCount++;
            // _CatchCount persists across hits, so with a count of 3 the first two hits only
            // return the ball and play the first effect. The third hit catches the object.
            if (_CatchCount >= 3)
            {
                other.gameObject.GetComponent<Throwing>()._ReturnBall();
                _Core.GetComponent<Cam>()._Hand.SetActive(false);
                // _Id must be a valid index into _UnlockData. The array is then saved under
                // "UnlockData" so the unlock survives restarts.
                _Core.GetComponent<Cam>()._UnlockData[_Id] = 1;
                _Core.GetComponent<Cam>()._UpdateData();
                Instantiate(_Core.GetComponent<Cam>()._Effect[0], this.transform.position, this.transform.rotation);
                var effect = Instantiate(_Core.GetComponent<Cam>()._Effect[1], this.transform.position, this.transform.rotation);
                var _TempThrowObject = Instantiate(_Core.GetComponent<Cam>()._ThrowObject, this.transform.position, Quaternion.identity);
                _TempThrowObject.transform.localScale = _Core.GetComponent<Cam>()._ThrowingSize;
                _TempThrowObject.GetComponentInChildren<SpriteRenderer>().sprite = _Core.GetComponent<Cam>()._Throwing;
                // The spawned throw object and the second effect are removed after 4 seconds.
                Destroy(_TempThrowObject, 4);
                Destroy(effect, 4);
                PlayerPrefsX.SetIntArray("UnlockData", _Core.GetComponent<Cam>()._UnlockData);
                _Core.GetComponent<Cam>()._PlayThisSound(4);
                _Counter = 0;
                _Core.GetComponent<Cam>()._ShowInfo(_Id);
                // Destroy takes effect at the end of the frame, so the reset below still runs.
                Destroy(this.gameObject);
                _CatchCount = 0;
            }
            else
            {
                _Core.GetComponent<Cam>()._Hand.SetActive(false);
                other.gameObject.GetComponent<Throwing>()._ReturnBall();
                Instantiate(_Core.GetComponent<Cam>()._Effect[0], this.transform.position, this.transform.rotation);
            }
            
        }
    }

    /// <summary>
    /// Releasing the click stops the timeout. The hand appears only while Cam reports balls left,
    /// and the no-ball popup appears otherwise.
    /// </summary>
    private void OnMouseUp()
    {
        _Found = true;
        if (_Core.GetComponent<Cam>()._BallCounter > 0)
        {
            _Core.GetComponent<Cam>()._Hand.SetActive(true);
            _Core.GetComponent<Cam>()._PlayThisSound(3);
        }
        else
            _Core.GetComponent<Cam>()._NoBallPopUp.SetActive(true);

    }
}
