/*
 * Moves the local position toward a target by a fixed distance each frame; PlayTween sets target
 * and step, optionally snapping to a start first.
 */
using UnityEngine;

public class BHTweener : MonoBehaviour {
    private Vector3 tweenTo;
    private float speed;

    void Start() {

    }

    void Update() {
        if (transform.localPosition != tweenTo) {
            // The step is per frame, not scaled by time, and MoveTowards never overshoots the
            // target.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, tweenTo, speed);
        }
    }

    public void PlayTween( Vector3 f, Vector3 t, float s ) {
        transform.localPosition = f;
        tweenTo = t;
        speed = s;
    }

    public void PlayTween( Vector3 t, float s ) {
        tweenTo = t;
        speed = s;
    }
}
