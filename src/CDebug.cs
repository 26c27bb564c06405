/*
 * Thin wrappers over Unity's Debug logging and line drawing that act only when Debug.isDebugBuild
 * is true, so release players produce no output; the caller still evaluates the arguments.
 */
using UnityEngine;

public static class CDebug 
{

	public static void Log(object message, Object context = null)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log(message, context );
		}
	}

	public static void LogWarning(object message, Object context = null)
	{
		if(Debug.isDebugBuild)
		{
			Debug.LogWarning(message, context );
		}
	}

	public static void LogError(object message, Object context = null)
	{
		if(Debug.isDebugBuild)
		{
			Debug.LogError(message, context);
		}
	}

	/// <summary>
	/// Lines drawn without a color argument are white, as Debug draws them.
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color? color = null, float duration = 0.0f, bool depthTest = false)
	{
		if(Debug.isDebugBuild)
		{
			Debug.DrawLine(start,end,color ?? Color.white,duration, depthTest);
		}
	}

	/// <summary>
	/// Draws from start to start plus dir, so dir's length sets the ray's length; color defaults to
	/// white as in DrawLine.
	/// </summary>
	public static void DrawRay(Vector3 start, Vector3 dir, Color? color = null, float duration = 0.0f, bool depthTest = false)
	{
		if(Debug.isDebugBuild)
		{
			Debug.DrawRay(start,dir,color ?? Color.white,duration, depthTest);
		}
	}

}
