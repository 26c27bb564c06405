/*
 * Each call to ChangePoint moves this UI element with its TweenPosition to a random entry of
 * points, starting the tween from wherever the element currently sits.
 */
using UnityEngine;

public class SwichBackground : MonoBehaviour {

    public Sprite[] sprites;

    public Vector3[] points;

    TweenPosition twPos;
    Vector3 lastPos;
    public bool isMovingBackground;
    // Use this for initialization
    void Start () {
        twPos = GetComponent<TweenPosition>();
	}

    public void ChangePoint()
    {
        lastPos = GetComponent<RectTransform>().transform.localPosition;
        twPos.ResetToBeginning();
        twPos.from = lastPos;
        int x = Random.Range(0, points.Length);
        twPos.to = points[x];
        twPos.PlayForward();
    }
}
