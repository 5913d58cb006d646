/*
 * Runs a camera-backed catching screen. Start sizes this object to the orthographic view, plays
 * the webcam feed on its material, loads the ball count and unlock flags from PlayerPrefs, and
 * builds the collection grid. _ThrowingBall_Scence hides the map and spawns a catchable object at
 * a random grid point. _ShowInfo opens that object's info panel two seconds later. _CloseInfo
 * returns to the map and advances the tutorial counter, which is saved in PlayerPrefs. _UnlockData
 * needs one entry per _ObjectData item before _UpdateData copies it across.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cam : MonoBehaviour
{
    [HideInInspector]
    public WebCamTexture mCam;

    [HideInInspector]
    public GameObject[] _Grid;

    [HideInInspector]
    public GameObject _PrefabObject;

    [Header("Add Picture here")]
    public System.Collections.Generic.List<_Object> _ObjectData = new System.Collections.Generic.List<_Object>();

    [HideInInspector]
    public bool _isSpawn = false;

    [Header("Add Sound here")]
    public System.Collections.Generic.List<_Sound> _SoundPack = new System.Collections.Generic.List<_Sound>();

    [HideInInspector]
    public GameObject _Hand;

    private float _TimeToSpwan;

    [Header("Radar Text")]
    [HideInInspector]
    public float _1PartTime;

    public string _1PartText;
    [HideInInspector]
    public float _1RadarRateTime;

    [HideInInspector]
    public float _2PartTime;
    public string _2PartText;
    [HideInInspector]
    public float _2RadarRateTime;

    [Header("Moregames's Link")]
    public string _ButtonUrl;

    [Header("Map Texture")]
    public Sprite _Map;

    [HideInInspector]
    public float _3PartTime;
    [HideInInspector]
    public string _3PartText;
    [HideInInspector]
    public float _3RadarRateTime;
    [HideInInspector]
    public float _4PartTime;

    [HideInInspector]
    public string _4PartText;
    [HideInInspector]
    public float _4RadarRateTime;

    [HideInInspector]
    public float _5PartTime;
    [HideInInspector]
    public string _5PartText;
    [HideInInspector]
    public float _5RadarRateTime;

    private int _Step;

    private float _Tcount;

    [Header("Object's Text")]
    public string[] _ObjectText;

    [Header("Object's Text Rate")]
    public float _ObjectTextRate;

    [Header("Font Side")]
    public float _ObjectTextSize;

    [Header("Object's Life")]
    public float _ObjectLifeTime;

    [Header("AfterThrow Object")]
    public Sprite _Throwing;

    [Header("AfterThrow Object's size")]
    public Vector3 _ThrowingSize;

    [Header("BeforeThrow Object")]
    public Sprite _BThrowing;

    [Header("BeforeThrow Object's size")]
    public Vector3 _BThrowingSize;

    /// <summary>
    /// Copied into the Throwing component's factor in Start.
    /// </summary>
    [HideInInspector]
    public float _ThrowPower;

    [Header("Effect")]
    public GameObject[] _Effect;

    [HideInInspector]
    public bool _StarterAds;

    [HideInInspector]
    public int _BallperAds;

    [HideInInspector]
    public GameObject _ThrowObject;

    [HideInInspector]
    public GameObject _Collection;

    [HideInInspector]
    public GameObject _CollectionObject;

    /// <summary>
    /// One flag per _ObjectData item; only the value 1 counts as unlocked.
    /// </summary>
    [HideInInspector]
    public int[] _UnlockData;

    [HideInInspector]
    public int _BallCounter;

    [HideInInspector]
    public GameObject _BallCounterUI;

    [HideInInspector]
    public GameObject _NoBallPopUp;

    [HideInInspector]
    public GameObject _Player;

    [HideInInspector]
    public GameObject _RadarText;

    [HideInInspector]
    public GameObject _ObjectInfo;

    [HideInInspector]
    public GameObject _ObjectInfoName;

    [HideInInspector]
    public GameObject _ObjectInfoDes;

    [HideInInspector]
    public GameObject _ObjectInfoPic;

    private bool _CallInvokeSound;

    /// <summary>
    /// Start sets this to true, and _Pause and _UnPause switch it.
    /// </summary>
    public bool _Stop;

    [HideInInspector]
    public float _RadarSoundTime;

    [HideInInspector]
    public float _TempRadarSoundTime;

    /// <summary>
    /// Carries the id from _ShowInfo to the delayed _Addinfo, because Invoke by name cannot pass
    /// arguments.
    /// </summary>
    private int _tempId;

    public int _TutorialCount;

    public GameObject _MapSys;

    private void Start()
    {
        _Step = 1;

        // _Hand must have a Throwing component on itself or on a child, or this line throws.
        _Hand.GetComponentInChildren<Throwing>().factor = _ThrowPower;

        // With orthographicSize 5 on a 1920x1080 screen, the view is 10 high and 10*1920/1080 ≈
        // 17.78 wide. The scale becomes (1, 1, 1.778), which fits a 10-unit plane mesh to the
        // view.
        float camHeight = Camera.main.orthographicSize * 2;
        float camWidth = camHeight * Screen.width / Screen.height;
        transform.localScale = new Vector3(camHeight / 10, 1, camWidth / 10);

        mCam = new WebCamTexture();
        GetComponent<MeshRenderer>().material.mainTexture = mCam;
        mCam.Play();
        _BallCounter = PlayerPrefs.GetInt("BallCounter", 5);
        // Loaded before _UpdateData, which indexes this array at every _ObjectData position.
        _UnlockData = PlayerPrefsX.GetIntArray("UnlockData", 0, _ObjectData.Count);

        _UpdateData();

        // The inspector value is only the fallback here. The test below reads the stored key with
        // a default of 0, so on a first run the radar text is shown.
        _TutorialCount = PlayerPrefs.GetInt("isDone_Tutorial", _TutorialCount);
        if (PlayerPrefs.GetInt("isDone_Tutorial") <= 3)
        {
            _RadarText.SetActive(true);
            _RadarText.GetComponent<Text>().text = _1PartText;
        }
        else
        {
            _RadarText.SetActive(false);
        }
        _Stop = true;
    }

    public void _UpdateData()
    {
        for (int i = 0; i < _ObjectData.Count; i++)
        {
            _ObjectData[i]._unlock = _UnlockData[i];
        }

        _UpdateCollection();
    }

    public void _UpdateCollection()
    {
        // Clears the previous tiles so that a rebuild does not duplicate them.
        foreach (Transform child in _Collection.transform) Destroy(child.gameObject);

        for (int i = 0; i <= _ObjectData.Count - 1; i++)
        {
            var Pic = Instantiate(_CollectionObject, Vector3.zero, Quaternion.identity);
            Pic.transform.parent = _Collection.transform;
            Pic.GetComponent<Image>().sprite = _ObjectData[i]._pic;
            Pic.transform.localScale = Vector3.one;
            // Any flag other than 1 gives a black silhouette labelled "???".
            if (_ObjectData[i]._unlock != 1)
            {
                Pic.GetComponent<Image>().color = Color.black;
                Pic.GetComponentInChildren<Text>().text = "???";
            }
            else
            {
                Pic.GetComponent<Image>().color = Color.white;
                Pic.GetComponentInChildren<Text>().text = _ObjectData[i]._Name;
            }
        }
    }

    void Update()
    {
    }

    public void _CreateObject(int _GetObjectId)
    {
        // Integer Random.Range excludes its upper bound, so any index of _Grid can be picked.
        var Go = Instantiate(_PrefabObject, _Grid[Random.Range(0, _Grid.Length)].transform.position, Quaternion.identity);

        Go.transform.parent = _Player.transform;
        // The CatchObject gets the sprite, lifetime and id for the given index, so _GetObjectId
        // must be a valid _ObjectData index.
        Go.GetComponent<CatchObject>()._Pic.GetComponent<SpriteRenderer>().sprite = _ObjectData[_GetObjectId]._pic;
        Go.GetComponent<CatchObject>()._TimeLife = _ObjectLifeTime;
        Go.GetComponent<CatchObject>()._Id = _GetObjectId;
    }

    public void _Addinfo()
    {
        // Uses the second sound, so _SoundPack needs at least two entries.
        _PlayThisSound(1);
        _ObjectInfo.SetActive(true);
        _ObjectInfoDes.GetComponent<Text>().text = _ObjectData[_tempId]._ObjectInfo;
        _ObjectInfoName.GetComponent<Text>().text = _ObjectData[_tempId]._Name;
        _ObjectInfoPic.GetComponent<Image>().sprite = _ObjectData[_tempId]._pic;
    }

    public void _ShowInfo(int _id)
    {
        _tempId = _id;
        // If this is called twice within two seconds, both delayed calls read the last _tempId
        // written.
        Invoke("_Addinfo", 2);
    }

    public void _CloseInfo()
    {
        _ObjectInfo.SetActive(false);
        _isSpawn = false;
        _MapSys.SetActive(true);
        // Trace: with a stored count of 2, closing raises it to 3, saves it and hides the text.
        // The next Start still shows the text, because 3 <= 3. Closing then makes it 4, and later
        // sessions keep the text hidden.
        if (_TutorialCount <= 3)
        {
            _RadarText.GetComponent<Text>().text = _1PartText;
            _TutorialCount += 1;

            PlayerPrefs.SetInt("isDone_Tutorial", _TutorialCount);
            if (_TutorialCount >= 3)
            {
                _RadarText.SetActive(false);
            }
        }
        else
        {
            _RadarText.SetActive(false);
        }
    }

    public void _PlayThisSound(int i)
    {
        // Requires an AudioSource on this same GameObject.
        GetComponent<AudioSource>().PlayOneShot(_SoundPack[i].MySound);
    }

    public void _Pause()
    {
        _Stop = true;
    }

    public void _UnPause()
    {
        _Stop = false;
        Debug.Log("WORK");
    }

    public void _ThrowingBall_Scence(int _GetObjectId)
    {
        // The map stays hidden until _CloseInfo turns it back on.
        _MapSys.SetActive(false);
        _CreateObject(_GetObjectId);
    }

    public void _UpLink()
    {
        Application.OpenURL(_ButtonUrl);
    }

    [System.Serializable]
    public class _Object
    {
        public string _Name;
        public Sprite _pic;
        public string _ObjectInfo;
        /// <summary>
        /// Filled from _UnlockData by _UpdateData instead of being set in the inspector.
        /// </summary>
        [HideInInspector]
        public int _unlock;
    }

    [System.Serializable]
    public class _Sound
    {
        public string _Name;
        public AudioClip MySound;
    }
}
