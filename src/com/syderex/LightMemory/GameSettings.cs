/*
 * Gameplay values and prefabs edited in the inspector and bound as one instance.
 */
using System;
using UnityEngine;

namespace com.syderex.LightMemory{
	
	[Serializable]
	public class GameSettings
	{
		public int speed;
		public GameObject cannonProjPrefab;
		public GameObject globalAmbientLightPrefab;
	}


}
