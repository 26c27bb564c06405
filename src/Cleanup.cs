/*
 * Destroys its own game object TimeBeforeCleanup seconds after Awake, through a coroutine started
 * there.
 */
using UnityEngine;
using System.Collections;

public class Cleanup : MonoBehaviour
{
    public float TimeBeforeCleanup;

    void Awake()
    {
        StartCoroutine(CleanupObject());
    }

    public IEnumerator CleanupObject()
    {
        yield return new WaitForSeconds(TimeBeforeCleanup);
        DestroyObject(gameObject);
    }
}
