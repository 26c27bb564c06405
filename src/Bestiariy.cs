/*
 * Pages through a bestiary one monster at a time using two arrow buttons. Start reads each
 * monster's unlocked flag from PlayerPrefs and shows the first entry. Unlocked monsters appear in
 * white with their info text, locked ones as a black silhouette with no info. Paging runs
 * CoroutShow, which fades the image and texts out, swaps in the new entry and fades back in,
 * keeping the buttons non-interactable meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Bestiariy : MonoBehaviour
{
	#region Markup

	[SerializeField]
	Button btnR;
	[SerializeField]
	Button btnL;

	[SerializeField, Space(15f)]
	Image imMonster;
	[SerializeField]
	Text textHead;
	[SerializeField]
	Text textInfo;
	
	[System.Serializable]
	public struct StrMonster
	{
		public string strHead;
		public TypeMonster typeMonster;
		public Sprite sprite;
		[Multiline]
		public string strInfo;
		public bool isOpen;

	}
	[Header("Monsters"), Space(15f)]
	public StrMonster[] masMonsters;


	#endregion



	#region Custom Methods

	int iter;
	bool isCorout;

	Color colIm1;
	Color colIm2;
	Color colHead1;
	Color colHead2;
	Color colInf1;
	Color colInf2;

	void Start()
	{
		colHead1 = textHead.color;
		colHead2 = colHead1;
		colHead2.a = 0;
		colInf1 = textInfo.color;
		colInf2 = colInf1;
		colInf2.a = 0;


		for (int i = 0; i < masMonsters.Length; i++)
		{
			// The key is the monster type name plus "open"; any stored value other than 1,
			// including a missing key, leaves the entry locked.
			masMonsters[i].isOpen = PlayerPrefs.GetInt(masMonsters[i].typeMonster.ToString() + "open") == 1;
		}

		iter = 0;
		// Browsing starts at index 0, so the backward button is hidden and masMonsters needs at
		// least one entry.
		btnL.gameObject.SetActive(false);

		StrMonster strMonster = masMonsters[0];
		imMonster.sprite = strMonster.sprite;
		textHead.text = Localizator.GetString(strMonster.strHead);
		if (strMonster.isOpen)
		{
			textInfo.text = Localizator.GetString(strMonster.strInfo);
			colIm1 = Color.white;
		}
		else
		{
			textInfo.text = string.Empty;
			colIm1 = Color.black;
		}
		imMonster.color = colIm1;
		colIm2 = colIm1;
		colIm2.a = 0;
	}


	/// <summary>
	/// Moves to the next entry (index plus one), hiding btnR on the last entry and showing btnL.
	/// </summary>
	public void PressLeft()
	{
		if (iter < (masMonsters.Length - 1))
		{
			iter++;
			if (iter == (masMonsters.Length - 1))
			{
				btnR.gameObject.SetActive(false);
			}

			if (iter > 0)
			{
				btnL.gameObject.SetActive(true);
			}

			ShowMonster(iter, iter - 1);
		}
	}

	/// <summary>
	/// Moves to the previous entry, hiding btnL at index 0 and showing btnR again.
	/// </summary>
	public void PressRight()
	{
		if (iter > 0)
		{
			iter--;
			if (iter == 0)
			{
				btnL.gameObject.SetActive(false);
			}

			if (iter < (masMonsters.Length - 1))
			{
				btnR.gameObject.SetActive(true);
			}
			ShowMonster(iter, iter + 1);
		}

	}

	void ShowMonster(int currIter, int prevIter)
	{
		StartCoroutine(CoroutShow(currIter));
	}

	IEnumerator CoroutShow(int currIter)
	{
		// A call made while another fade is still running returns without doing anything.
		if (!isCorout)
		{
			isCorout = true;
			btnR.interactable = false;
			btnL.interactable = false;

			StrMonster strCurr = masMonsters[currIter];


			colIm2 = colIm1;
			colIm2.a = 0;
			float koeff = 1f;
			// koeff steps 1.0, 0.9 and so on down to about 0, one step per frame; float error can
			// change the last step, so the end colours are set explicitly afterwards.
			for (; koeff >= 0; koeff -= 0.1f)
			{
				imMonster.color = Color.Lerp(colIm2, colIm1, koeff);
				textHead.color = Color.Lerp(colHead2, colHead1, koeff);
				textInfo.color = Color.Lerp(colInf2, colInf1, koeff);
				yield return true;

			}
			imMonster.color = colIm2;
			textHead.color = colHead2;
			textInfo.color = colInf2;

			imMonster.sprite = strCurr.sprite;
			textHead.text = Localizator.GetString(strCurr.strHead);
			textInfo.text = Localizator.GetString(strCurr.strInfo);
			if (strCurr.isOpen)
			{
				colIm1 = Color.white;
				textInfo.text = Localizator.GetString(strCurr.strInfo);
			}
			else
			{
				colIm1 = Color.black;
				textInfo.text = string.Empty;
			}
			// colIm1 now follows the new entry's lock state, so the fade-in targets white or
			// black.
			colIm2 = colIm1;
			colIm2.a = 0;


			// koeff continues from just below zero, where the fade-out stopped, back up to about
			// 1.
			for (; koeff <= 1; koeff += 0.1f)
			{
				imMonster.color = Color.Lerp(colIm2, colIm1, koeff);
				textHead.color = Color.Lerp(colHead2, colHead1, koeff);
				textInfo.color = Color.Lerp(colInf2, colInf1, koeff);
				yield return true;
			}
			imMonster.color = colIm1;
			textHead.color = colHead1;
			textInfo.color = colInf1;

			isCorout = false;
			btnR.interactable = true;
			btnL.interactable = true;
		}
	}


	#endregion
}
