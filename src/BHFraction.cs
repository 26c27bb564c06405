using System.Collections.Generic;
using UnityEngine;

public class BHFraction : MonoBehaviour {

    public Transform[] fraction; //Transform осколков
    public List<Vector3> randomOffset = new List<Vector3>(); //Лист смещений по осям

    void OnEnable() {
        for (int i = 0; i < fraction.Length; i++) {
            //Сбрасывает позицую и заносит случайное смещение для каждого куска
            fraction[i].localPosition = Vector3.zero;
            // Offsets are indexed like fraction, which is why OnDisable must clear them before the
            // next enable adds more.
            randomOffset.Add(new Vector3(Random.Range(-0.001f, 0.001f), Random.Range(-0.001f, 0.001f), Random.Range(-0.001f, 0.001f)));
        }
    }

    void Update() {
        for (int i = 0; i < fraction.Length; i++) {
            // Applied per frame, not per second: at 60 fps, up to 0.06 units per second on each
            // axis.
            fraction[i].position += randomOffset[i]; //Случайное изменение позиции каждого куска по все осям
        }
    }

    void OnDisable() {
        randomOffset.Clear(); //Сбрасывает смещения
    }
}
