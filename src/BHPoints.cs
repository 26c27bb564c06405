/*
 * Keeps a shared pool of points, reached through the static instance set in Awake. GetPoints takes
 * the pooled point nearest to a spot ahead of a target and removes it from the pool, while
 * AddPoint puts points back in.
 */
using System.Collections.Generic;
using UnityEngine;

public class BHPoints : MonoBehaviour {

    public static BHPoints instance;

    private float DistancePoint;

    public List<Transform> points = new List<Transform>();

    void Awake() {
        instance = this;
    }
    
    public Transform GetPoints(Transform target, float distance) {
        // The search point lies distance ahead of the target.
        var pos = target.position + target.forward * distance;
        Transform _point = null;
        // The start value is a squared distance, so points more than 1000 units from the search
        // spot are never picked; the random fallback runs instead and removes nothing.
        DistancePoint = 1000000;

        for (int i = 0; i < points.Count; i++) {
            var dist = pos - points[i].position;
            // Squared length keeps the same order as true distance without a square root.
            float dist2 = dist.sqrMagnitude;
            if (dist2 < DistancePoint) {
                DistancePoint = dist2;
                _point = points[i];
            }
        }
        // Only the nearest point is taken out of the pool.
        points.Remove(_point);

        if (_point == null) {
            // With an empty list GetRandomPoint returns null.
            _point = GetRandomPoint();
        }

        return _point;
    }

    public void AddPoint(Transform target) {
        points.Add(target);
    }

    public Transform GetRandomPoint() {
        if (points.Count == 0) return null;
        int i = Random.Range(0, points.Count);
        return points[i];
    }

    public Vector3 GetRandomPoint(Vector3 RandomPoint, float distance) {
        // The result is built from Vector3.zero, so x and z each fall within plus or minus
        // distance and y stays 0.
        Vector3 randomDirection = Vector3.zero;

        randomDirection = new Vector3(
            randomDirection.x + Random.Range(-distance, distance),
            randomDirection.y,
            randomDirection.z + Random.Range(-distance, distance)
            );
        return randomDirection;
    }
}
