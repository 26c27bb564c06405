/*
 * Shows a set of HUD markers, waits for the player to come near one of them, then hides them all
 * and runs a callback. WaitHunter starts the wait unless one is already running, and CoroutWait
 * checks each marker's distance to the Player-tagged object every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DDD;
using System;

public class HideController : MonoBehaviour
{
	public bool isDebug;
	public static HideController instance;

	public bl_Hud[] masSign;
	Transform tPlayer;
	float maxDist = 20;


	bool isWait;

	void Start()
	{
		instance = this;
		// An object tagged Player must exist when Start runs.
		tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Show()
	{
		foreach (var item in masSign)
		{
			item.Show();
		}
	}

	void Hide()
	{
		foreach (var item in masSign)
		{
			item.Hide();
		}
	}

	public void WaitHunter(Action actionHide)
	{
		if (!isWait)
		{
			print("WaitHunter");
			Show();
			StartCoroutine(CoroutWait(actionHide));
		}
	}


	System.Collections.IEnumerator CoroutWait(Action actionDist)
	{
		isWait = true;
		// The loop ends as soon as any marker is within maxDist, and the false isWait then lets
		// WaitHunter start another wait.
		while (isWait)
		{
			for (int i = 0; i < masSign.Length; i++)
			{
				Vector3 targetPos = tPlayer.position - masSign[i].gameObject.transform.position;
				// Squared distance against squared maxDist: the player comes within 20 units.
				isWait = (targetPos.sqrMagnitude > maxDist * maxDist);
				if (!isWait)
					break;
			}

			yield return new WaitForSeconds(0.2f);

			if (!isWait)
				break;
		}

		print("ActionDist");
		Hide();
		actionDist();
	}
}
