using UnityEngine;

public class ObjectText : MonoBehaviour {

	void Start () {

        // Each floating text lives between 1 and 1.5 seconds.
        Destroy(this.gameObject, Random.Range(1f,1.5f));
	}
	
	// Update is called once per frame
	void Update () {

        // The speed is re-rolled every frame, giving a slightly jittery drift to the right.
        transform.position += Vector3.right * Time.deltaTime * Random.Range(0.5f,1f);
	}
}
