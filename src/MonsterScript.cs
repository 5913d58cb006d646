/*
 * A map monster that shows a random entry of Cam's _ObjectData as its sprite, placed at height
 * -44. For its first two seconds it removes itself on touching the walking player. After that,
 * entering reveals its sprite and collider and sets the radar text, and leaving hides them again.
 * Clicking it while shown starts the throwing scene for its index and removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterScript : MonoBehaviour {

    [HideInInspector]
    public int _RandomObject;

    bool _isDestory;

    public bool _isShow = false;

    void Start () {
        transform.position = new Vector3(transform.position.x, -44, transform.position.z);
        // The upper bound is exclusive, so the index stays within _ObjectData.
        _RandomObject = Random.Range(0, GameObject.Find("Core").GetComponent<Cam>()._ObjectData.Count);
        GetComponent<SpriteRenderer>().sprite = GameObject.Find("Core").GetComponent<Cam>()._ObjectData[_RandomObject]._pic;
        _isDestory = true;
        // The delayed call clears the grace flag. Monsters spawned on top of the player are caught
        // by OnTriggerStay during that time.
        Invoke("_isDelay",2);
    }

    void _isDelay(){
        _isDestory = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag =="WalkingPlayer")
        {
            if(_isDestory == true){
                Destroy(this.gameObject);
            }
            else
            {
            GetComponent<SpriteRenderer>().enabled = true;
            GetComponent<CapsuleCollider>().enabled = true;
            _isShow = true;
            GameObject.Find("Core").GetComponent<Cam>()._RadarText.GetComponent<Text>().text = GameObject.Find("Core").GetComponent<Cam>()._2PartText;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "WalkingPlayer")
        {
            if (_isDestory == true)
            {
                Destroy(this.gameObject); 
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "WalkingPlayer")
        {
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            // RandomOnMap reads _isShow and keeps shown monsters when it refreshes.
            _isShow = false;
        }
    }

    void OnMouseDown()
    {
        if (_isShow)
        {
            GameObject.Find("Core").GetComponent<Cam>()._ThrowingBall_Scence(_RandomObject);
            GameObject.Find("Core").GetComponent<Cam>()._RadarText.GetComponent<Text>().text ="";
            Destroy(this.gameObject);
        }
    }
}
