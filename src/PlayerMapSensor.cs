/*
 * Tracks which map tile the player stands on. Entering a "RegenarateMap" trigger makes that tile
 * current and moves the marker set onto it. After two seconds it refreshes monsters through
 * RandomOnMap, which spawns them around _CurrectMap. After three seconds it destroys every other
 * tile under MapSet and places a new tile at each marker position, using Cam's map sprite.
 */
using UnityEngine;

public class PlayerMapSensor : MonoBehaviour {

    public GameObject _Map;

    public GameObject MarkerSet;
    public GameObject[] MarkerSetPosition;
    public GameObject MapSet;
    public GameObject _CurrectMap;

    void Start () {
        _CurrectMap.GetComponent<SpriteRenderer>().sprite = GameObject.Find("Core").GetComponent<Cam>()._Map;
    }

	void Update () {
        
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "RegenarateMap")
        {
            _CurrectMap = other.gameObject;
            MarkerSet.transform.position = _CurrectMap.transform.position;
            // The monster refresh runs before the tile rebuild, and the current tile is kept
            // either way.
            Invoke("_UpdateMon", 2f);
            Invoke("_UpdateMap", 3f);
        }
    }

    public void _UpdateMap()
    {
        foreach (Transform child in MapSet.transform)
        {
            if (child.transform != _CurrectMap.transform)
            {
                Destroy(child.gameObject);
            }
        }

        for (int i = 0; i < MarkerSetPosition.Length; i++)
        {
            var tempObject = Instantiate(_Map, MarkerSetPosition[i].transform.position, _Map.transform.rotation);
            tempObject.GetComponent<SpriteRenderer>().sprite = GameObject.Find("Core").GetComponent<Cam>()._Map;
            tempObject.transform.parent = MapSet.transform;
        }
    }

    public void _UpdateMon()
    {
        GameObject.Find("Core").GetComponent<RandomOnMap>()._UpdateMon();
    }
}
