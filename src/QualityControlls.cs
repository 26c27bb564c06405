/*
 * Holds a private Dropdown reference and an inspector-editable array of quality strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityControlls : MonoBehaviour{
	Dropdown qualityDropdown;
	public string [] qualityParametars;
} 
