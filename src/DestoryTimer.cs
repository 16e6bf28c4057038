/*
 * Destroys its own GameObject destoryTime seconds after Start, 8 by default.
 */
using System;
using UnityEngine;

public class DestoryTimer : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.destoryTime);
	}

	private void Update()
	{
	}

	public float destoryTime = 8f;
}
