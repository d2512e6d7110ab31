/*
 * Offers the main menu's prefab list through a static instance set in Awake; a lookup by name
 * returns the first match, or null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuPrefabHolder : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> _prefabs;

	private static MainMenuPrefabHolder _instance = null;
	public static MainMenuPrefabHolder Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	public GameObject GetPrefab(string name)
	{
		for (int i = 0; i < _prefabs.Count; i++)
		{
			if (_prefabs[i].name == name)
				return _prefabs[i];
		}
		return null;
	}
}
