/*
 * Cycles a UI Image through a list of sprites on a fixed repeating interval, wrapping back to the
 * first sprite after the last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimateTrick : MonoBehaviour
{
    public List<Sprite> texture = new List<Sprite>();

    private Image uitex;
    private int count;
    public float timer;

    private void Start()
    {
        uitex = gameObject.GetComponent<Image>();
        count = 0;
        // Zero delay shows the first sprite at once; timer is the repeat period in seconds, and
        // texture needs at least one sprite.
        InvokeRepeating("Animate", 0, timer);
    }

    private void Animate()
    {
        uitex.sprite = texture[count];
        count++;
        if (count >= texture.Count)
        {
            count = 0;
        }
    }
}
