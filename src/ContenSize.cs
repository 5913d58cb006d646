/*
 * Sizes this scroll content to 55 units of height for each entry in Cam's _ObjectData, then resets
 * its position.
 */
using UnityEngine;

public class ContenSize : MonoBehaviour
{
    public GameObject _Core;
    void Start()
    {
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _Core.GetComponent<Cam>()._ObjectData.Count * 55);
        this.GetComponent<RectTransform>().position = Vector3.zero;
    }

    void Update()
    {
    }
}
