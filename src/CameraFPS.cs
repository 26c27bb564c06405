/*
 * Holds one Transform in a static field, shared without any instance.
 */
using UnityEngine;

public class CameraFPS
{
	public static Transform fpsPlace;
}
