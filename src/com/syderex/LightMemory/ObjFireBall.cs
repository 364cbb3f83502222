/*
 * A hazard that plays the cannon death sound and calls GameManager.LevelFailed when a
 * "Player"-tagged collider enters its trigger; any other collider is ignored.
 */
using UnityEngine;
using Zenject;

namespace com.syderex.LightMemory
{
	public class ObjFireBall : BaseObjBehaviour
	{

		#region Class Injects

        [Inject]
		GameManager im_GameManager;

        [Inject]
        SoundManager im_SoundManager;

		#endregion

		#region Class Variables

        #endregion
		#region life cycle
		
		void OnTriggerEnter(Collider other) 
		{
			if (other.gameObject.CompareTag("Player")) 
			{
                im_SoundManager.PlaySound(ESoundFX.sound_deadcanon, false);
				im_GameManager.LevelFailed();
			}
		}
		
		#endregion


	}
}
