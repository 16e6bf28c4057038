/*
 * On load, unloads unused assets and forces a garbage collection.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 空白场景，仅仅是用来地热场景用的.
/// </summary>
public class LoadingBlankScene : MonoBehaviour
{
	void Awake()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
