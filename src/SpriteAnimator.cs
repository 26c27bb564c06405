/*
 * Cycles an Image through the sprite array on a repeating timer every switchOver seconds. Start
 * begins it when playToStart is set, StorAnimation stops it, and after the last sprite it wraps to
 * the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimator : MonoBehaviour {
	
	public Sprite[] sprite;
	Image image;
	public float switchOver;
	public bool playToStart;

    int frame = -1;
    public bool loop;

    void Start () {
		image = GetComponent<Image>();
		if(playToStart)
			StartAnimation();
	}
	
	public void StartAnimation()
	{
		InvokeRepeating("SwichImage", 0, switchOver);
	}
	
	public void StorAnimation()
	{
		CancelInvoke("SwichImage");
	}
	
	void SwichImage()
	{
		// With the index starting at -1, the first tick shows sprite[0].
		if(frame == sprite.Length - 1)
		{
            frame = 0;
        }
		else
		{
			frame ++;
		}
		
		image.sprite = sprite[frame];
	}
}
