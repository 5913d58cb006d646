/*
 * Opens the system browser at the _ButtonUrl address whenever _UpLink runs.
 */
using UnityEngine;

public class CallWeb : MonoBehaviour {

    // urlにはURL文字列を入れる
    string url = "";

    public string _ButtonUrl = "";

	public void _UpLink () {
        // ブラウザを開く
        Application.OpenURL(_ButtonUrl);
    }
}
