/*
 * Spawns _NumberMonsterPerSpwan monsters under _MonsterSet at random points within _SpwanArea of
 * the current tile, which it reads from the PlayerMapSensor under the player icon. _UpdateMon
 * removes every monster that is not shown and then spawns a fresh batch.
 */
using UnityEngine;

public class RandomOnMap : MonoBehaviour {

    [HideInInspector]
    public GameObject _Monster;

    [HideInInspector]
    public GameObject _MonsterSet;

    [HideInInspector]
    public GameObject _PlayerIcon;

    [Header("Number of Monster per Spwan ")]
    public int _NumberMonsterPerSpwan;

    [Header("Spwan Area")]
    public int _SpwanArea;

	void Start ()
    {
       _SpawnMonster();
    }

    public void _SpawnMonster ()
    {
        _MonsterSet.transform.position = _PlayerIcon.transform.position;
        this.transform.position = _PlayerIcon.transform.position;
        for (int i = 0; i < _NumberMonsterPerSpwan; i++)
        {
            // insideUnitSphere scatters points in all three axes. With an area of 10, a monster
            // lands within 10 units of the tile centre, and MonsterScript then resets its height.
            var _Temp = Instantiate(_Monster, Random.insideUnitSphere * _SpwanArea + _PlayerIcon.GetComponentInChildren<PlayerMapSensor>()._CurrectMap.transform.position, _Monster.transform.rotation);
            _Temp.transform.parent = _MonsterSet.transform;
        }
    }

    public void _UpdateMon()
    {
        foreach (Transform child in _MonsterSet.transform)
        {
            // Shown monsters are kept so the one near the player is not replaced.
            if (child.GetComponent<MonsterScript>()._isShow == false)
            {
                Destroy(child.gameObject);
            }
        }

        Debug.Log("UpdateMon");

        _SpawnMonster();
  
    }

	void Update ()
    {
        
    }
}
