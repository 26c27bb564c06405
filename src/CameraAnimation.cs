/*
 * Plays camera sequences in answer to weapon state events. On addToBackpack it runs the backpack
 * animation and, alongside it, walks the player up to a point short of the static animal, pauses,
 * then walks back. On death it cross-fades the death clip, hides the player and later reports the
 * loss to BHGameLogics. The animator stays disabled except while a sequence plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraAnimation : MonoBehaviour {

    [System.Serializable]
    public class Animation
    {
        public string backpack;
        public string death;
    }

    public Animation animation;
    public Animator animator;
    public Transform player;
    public float speedMove;
    public AudioSource source;
    public AudioClip clip;
    public float delay;
    public static Transform animal;

    private void Awake()
    {
        BHWeaponEventAggregator.stateEvent.AddListener(SwichAnimation);
        if (animator.enabled) animator.enabled = false;
    }

    /// <summary>
    /// The event is static and outlives this object, so the listener must be removed here.
    /// </summary>
    void OnDestroy() { BHWeaponEventAggregator.stateEvent.RemoveListener(SwichAnimation); }

    public void SwichAnimation(BHWeaponEventAggregator.State state)
    {
        if (state == BHWeaponEventAggregator.State.addToBackpack)
        {
            StartCoroutine(PlayAnimation(animation.backpack));
            StartCoroutine(MovePosition());
        }

        if (state == BHWeaponEventAggregator.State.death)
        {
            StartCoroutine(PlayDeath());
        }
    }

    IEnumerator MovePosition()
    {
        Vector3 startPosition = player.transform.position; //начальная позиция игрока
        Quaternion startRotation = player.transform.rotation; //начальная ротация игрока
        // The static animal must be set before addToBackpack. The point uses the player's
        // own height.
        Vector3 animalPosition = new Vector3(animal.position.x, player.position.y, animal.position.z); //конечная позиция анимала
        Vector3 toAnimal = animalPosition - startPosition;
        // Stops 3 units short of the animal along the line from the player. For an animal 10 units
        // away, the player walks 7 units.
        Vector3 point = animalPosition - 3*toAnimal.normalized; //позиция до которой дойдёт игрок и остановится
        // Only x and z are compared, so the player's height is kept.
        while (player.transform.position != new Vector3(point.x, player.transform.position.y, point.z)) //пока игрок не дошёл до позиции
        {
            yield return null;
            player.transform.position = Vector3.MoveTowards(player.transform.position, new Vector3(point.x, player.transform.position.y, point.z), speedMove * Time.deltaTime);
            
            // Levels pitch and roll to zero while keeping yaw.
            player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, Quaternion.Euler(0, player.transform.eulerAngles.y, 0), speedMove * Time.deltaTime);
        }
        // Pauses 1.5 seconds at the animal before walking back.
        yield return new WaitForSeconds(1.5f);
        while (player.transform.position != new Vector3(startPosition.x, player.transform.position.y, startPosition.z)) //пока игрок не дошёл до позиции
        {
            yield return null;
            player.transform.position = Vector3.MoveTowards(player.transform.position, new Vector3(startPosition.x, player.transform.position.y, startPosition.z), speedMove * Time.deltaTime);

            // Turns back toward the starting rotation during the return.
            player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, startRotation, speedMove * Time.deltaTime);
        }
    }

    IEnumerator PlayAnimation(string animationName)
    {
        animator.enabled = true;
        yield return new WaitForSeconds(0.5f);
        animator.Play(animationName);
        StartCoroutine(SoundPlay());
        // Play takes effect on the animator's next update, so the new clip's length is read a frame later.
        yield return null;
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        // Disables the animator 2 seconds after the clip ends.
        this.Invoke("Animator", 2);
    }

    void Animator()
    {
        animator.enabled = false;
    }

    IEnumerator PlayDeath()
    {
        animator.enabled = true;
        // A zero-length cross-fade switches to the death clip at once.
        animator.CrossFade(animation.death, 0f);
        yield return new WaitForSeconds(1f);
        // Detached first so the camera stays active if it sits under the player's hierarchy.
        transform.parent = null;
        player.gameObject.SetActive(false);
        this.Invoke("OnLost", 2f);
    }

    IEnumerator SoundPlay()
    {
        // The sound starts delay seconds after the backpack clip begins.
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(clip);
    }

    void OnLost()
    {
        BHGameLogics.instance.OnLost();
    }
}
