/*
 * Menu assets assigned in the inspector: item prefab, star and title sprites.
 */
using System;
using UnityEngine;
namespace com.syderex.LightMemory{
	[Serializable]
	public class MenuUISettings
	{
		public GameObject smallLevelItemPrefab;
		public Sprite[] imgStarSprites;
		public Sprite[] imgLevelTitles;

	}


}
