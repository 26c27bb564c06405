using UnityEngine;
using UnityEngine.Events;

public class BHDoorTrigger : MonoBehaviour {
    public string collisionTagObj; //Тег объектов с которыми взаимодействует триггер
    public UnityEvent openDoor; //Вызывается при входе объекта в триггер
    public UnityEvent closeDoor; //Содержит список функций которые вызываются

    void Start () {
		
	}
	
    void OnTriggerEnter(Collider other) {
        // Tags belong to the GameObject, so only objects with this exact tag open or close the
        // door.
        if (other.GetComponent<Collider>().tag == collisionTagObj) { //Проверяет является ли объект тем что мы ищем
            OpenDoor();
        }
    }
    void OnTriggerExit(Collider other) {
        // Every matching exit closes the door, even if another tagged object is still inside.
        if (other.GetComponent<Collider>().tag == collisionTagObj) { //Проверяет является ли объект тем что мы ищем
            CloseDoor();
        }
    }
    void OpenDoor() {
        openDoor.Invoke(); //Вызывает функцию
    }
    void CloseDoor() {
        closeDoor.Invoke(); //Вызывает функцию
    }
}
