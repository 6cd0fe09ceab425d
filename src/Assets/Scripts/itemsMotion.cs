/*
 * Moves its object up and down on y: each frame y grows by speed times deltaTime, and once y is at
 * least distance from where Start found it, speed flips sign.
 */
using UnityEngine;

public class itemsMotion : MonoBehaviour {

    public float speed;
    public float distance;
    Vector2 itemPosition;
    float startY;

	// Use this for initialization
	void Start () {
        itemPosition = GetComponent<RectTransform>().anchoredPosition;
        startY = itemPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
        itemPosition.y += Time.deltaTime * speed;

        GetComponent<RectTransform>().anchoredPosition = itemPosition;

        if (Mathf.Abs(itemPosition.y - startY) >= distance)
        {
            speed = -speed;
        }

	}
}
