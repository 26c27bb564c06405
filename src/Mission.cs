/*
 * A serializable container for a mission's Task list, created empty so the list is present after
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Mission
{
	public List<Task> task =  new List<Task>();
}
