/*
 * Slides a UI element along x at cycleSpeed units per second and destroys it once its anchored x
 * reaches or passes that of the object named endpoint.
 */
using UnityEngine;

public class CycleMotions : MonoBehaviour {

    public float cycleSpeed;
    Vector2 cyclePosition;

	// Use this for initialization
	void Start () {
        cyclePosition = GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
        cyclePosition.x += Time.deltaTime * cycleSpeed;

        GetComponent<RectTransform>().anchoredPosition = cyclePosition;

        if (GetComponent<RectTransform>().anchoredPosition.x >= GameObject.Find("endpoint").GetComponent<RectTransform>().anchoredPosition.x)
        {
            Destroy(gameObject);
        }

	}
}
