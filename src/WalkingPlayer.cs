/*
 * Each physics step, unless Cam's _Stop is set, a dragging first touch is cast onto a horizontal
 * plane through this object. The camera then eases toward the hit point at a fixed height of 20.
 */
using UnityEngine;

public class WalkingPlayer : MonoBehaviour {

    public float speed;
    public GameObject _Cam;
    public GameObject _Core;
    public GameObject[] _MapPices;


    
    void Start () {
	
	}

    void FixedUpdate()
    {
        if (!_Core.GetComponent<Cam>()._Stop)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // 主にワールド軸を入力でつくる
                Plane plane = new Plane(Vector3.up, transform.position);
                // スクリーン上のマウスをクリックした位置からレイを飛ばす
                Ray ray = _Cam.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);

                float enter = 0;
                // Raycast fails when the ray runs parallel to or away from the plane, and then the
                // camera does not move.
                if (plane.Raycast(ray, out enter))
                {
                    // Rayが当たった3D位置を取得
                    Vector3 point = ray.GetPoint(enter);

                    // The Lerp fraction is speed times the step time. With speed 5 and a 0.02
                    // second step, the camera covers a tenth of the gap each step.
                    _Cam.transform.position = Vector3.Lerp(new Vector3(_Cam.transform.position.x, 20, _Cam.transform.position.z), new Vector3(point.x, 20, point.z), speed * Time.deltaTime);
                }
            }
        }
    }

}
