/*
 * Holds a private Dropdown reference and an inspector-editable array of width and height pairs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResalutionControlls : MonoBehaviour {

	Dropdown resalutionDropdown;

	public ResalutionParametars[] resalutionParametars;

	/// <summary>
	/// Serializable so that Unity can show and save each array entry's Width and Height in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class ResalutionParametars{
		public int Width;
		public int Height;
	}
}
