using UnityEngine;

public class Rotate : MonoBehaviour {

    private Vector3 angle;
    // Use this for initialization
    void Start () {
        angle = transform.eulerAngles;
    }
	
	// Update is called once per frame
	void Update () {
        // 100 degrees a second, about 1.67 per frame at 60 fps.
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
    }
}
