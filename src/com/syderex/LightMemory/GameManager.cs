/*
 * Holds per-level game state and turns player events into outcomes and Zenject signals.
 * InitCurLevel must run at level start: it resets flags, creates the PlayerInfo shared by touch
 * input and Controller2D, cancels pending coroutines and restores time scale. Reaching the
 * destination with the key wins, LevelFailed loses, and each fires its signal after a delay. It
 * also swaps the highest and lowest players and flips gravity, direction or size on a player's
 * Controller2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using com.syderex.LightMemory;
using com.syderex.Helper;
using com.syderex.utils;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// Serves as a shared input mailbox: the touch controller writes curDirection and curPlayerJump
	/// each frame, and Controller2D reads and clears them.
	/// </summary>
	public class PlayerInfo {
		public GameObject playerObj;
		public int curDirection;
		public int curPlayerJump;
		public bool isReachDest;
	}
	
	/// <summary>
	/// This is not a MonoBehaviour, so every delay runs as a coroutine on im_AsyncProcessor, and
	/// StopAllCoroutines in InitCurLevel cancels them together.
	/// </summary>
	public class GameManager : IInitializable, ITickable {
		[Inject]
		private SGN_GameLevelFailed sgn_GameLevelFailed;
		
		[Inject]
		private SGN_UpdateGameKeyImage sgn_UpdateGameKey;
		
		[Inject]
		private SGN_ShowGameKeyNotification sgn_ShowGameKeyNotification;
		
		[Inject]
		private SGN_GameLevelCompleted sgn_GameLevelCompleted;
		
		[Inject]
		private SGN_GameLevelPause sgn_GameLevelPause;
		
		[Inject]
		private SGN_ShowTutorial sgn_ShowTutorial;

		[Inject]
		private SGN_RateUs sgn_RateUs;
		
		[Inject]
		private SGN_AllLevelsCompleted sgn_AllLevelsCompleted;
		
		[Inject]
		SoundManager im_SoundManager;
		
		[Inject]
		ConfigManager im_ConfigManager;

		[Inject]
		GameSettings im_GameSettings;

		[Inject]
		AsyncProcessor im_AsyncProcessor;

		public PlayerInfo playerInfo;
		/// <summary>
		/// While false, Controller2D's Update and gravity do nothing; it is cleared on a win, on a
		/// loss and during a player exchange.
		/// </summary>
		public bool isPlaying;
		public bool isPlayerWin;
		public bool isPlayerDead;
		public bool isSceneObjPausing;
		
		public EGameState gameState;

		public int curStarCount;
		public bool hasGetKey;
		public GameObject objDestination;

		private GameObject mAmbientLightObj;
		bool hasShowedTutorial;
		bool mHasShowedRateUs = false;

		/// <summary>
		/// Latch set by a forced TurnAmbientLight; while it is on, non-forced calls leave the light
		/// alone.
		/// </summary>
		bool mIsLightUpOn = false;
		float mLastExchangeAt;

		public void Initialize()
		{
			gameState = EGameState.Initializing;
			Debug.Log("=---========== GameManager.Initialize");
		}
		
		public void Tick()
		{
		}
		
		public void InitCurLevel()
		{
			isPlaying = true;
			isPlayerWin = false;
			isPlayerDead = false;
			isSceneObjPausing = false;
			mIsLightUpOn = false;
			mHasShowedRateUs = false;
			
			curStarCount = 0;
			hasGetKey = false;
			playerInfo = new PlayerInfo();
			// Cancels delayed signals and exchange resumes still pending from the previous level.
			im_AsyncProcessor.StopAllCoroutines();

			// A pause may have left timeScale at 0, and WaitForSeconds counts scaled time, so new
			// delays would never finish.
			ResumeAllTime();
			// Runs after the latch reset above, so this unforced call can switch the light off
			// even if the previous level forced it on.
			TurnAmbientLight(false,false);
			
			gameState = EGameState.Playing;
			
			// Track level started event.
			KMADManager.Instance.InitAD();
			KM3rdSDKManager.Instance.GALevelStart(GlobalManager.GetCurLevelName());

			Debug.Log("&&&&&&&&&&&&&&&&&&&&&&&&&&&  Level InitCurLevel().");
		}
		
		public void SetupAmbientLight(GameObject obj)
		{
			mAmbientLightObj = obj;
		}
		
		/// <summary>
		/// Example: TurnAmbientLight(true, true) lights and latches; a later
		/// TurnAmbientLight(false) is ignored until a forced false or a new level clears the latch.
		/// </summary>
		public void TurnAmbientLight(bool isOnOff, bool is_lightup_force=false){
			
			if (mAmbientLightObj == null) {return;}
			
			if (is_lightup_force) {
				mAmbientLightObj.SetActive(isOnOff);	
				mIsLightUpOn = isOnOff;
			} else if (!mIsLightUpOn) {
				mAmbientLightObj.SetActive(isOnOff);	
			}
		}
		
		public bool IsAmbientLightOnOff()
		{
			// Unlike the other light methods this has no null check, so SetupAmbientLight must
			// have been called first.
			return mAmbientLightObj.activeSelf;
		}

		public void TurnOnAmbientLightGradually ()
		{
			if (mAmbientLightObj != null) {
					mAmbientLightObj.SetActive(true);
					mAmbientLightObj.SendMessage("TurnOnLightGradually");
			}
		}

		public void ShowMonsters(){
			Debug.Log(" ====== RedMonster: " + playerInfo.playerObj.name);	
		}

		/// <summary>
		/// Called only from SetPlayerReachDest when the key is held. It stops play, saves progress
		/// with the star count, then schedules the completed or all-levels signal 2.5 s later.
		/// </summary>
		void LevelSucceed()
		{
			Debug.Log("Level Succeed.");
			
			// Display the objects
			TurnOnAmbientLightGradually();

			isPlayerWin = true;
			isPlaying = false;
			if (objDestination != null) {objDestination.GetComponent<ObjDestination>().SetDestFX(true);}

			im_SoundManager.PlaySound(ESoundFX.sound_finishgate, false);			

			im_ConfigManager.FinishAndUnlockNextLevel(GlobalManager.curBigLevelNum,GlobalManager.curSmallLevelNum,curStarCount);
			
			// Completed all levels
			if(GlobalManager.curBigLevelNum>=ConfigManager.BIG_LEVEL_COUNT&&GlobalManager.curSmallLevelNum>=ConfigManager.SMALL_LEVEL_COUNT)
			{
				im_AsyncProcessor.StartCoroutine(CompletedAllLevelsDelayShow());
			}else{
				im_AsyncProcessor.StartCoroutine(LevelSucceedDelayShow());				
			}

			// Track level completed event.
			KM3rdSDKManager.Instance.GALevelCompleted(GlobalManager.GetCurLevelName());
		}

		IEnumerator LevelSucceedDelayShow()
		{
			yield return new WaitForSeconds(2.5f);

			sgn_GameLevelCompleted.Fire ();
			KMADManager.Instance.ShowAD();
		}
		
		/// <summary>
		/// If not rated, small level 5 of big level 3 or lower shows the rate prompt once and
		/// returns without advancing; the next call advances. Example: big 2, small 5 fires
		/// SGN_RateUs first.
		/// </summary>
		public void GotoNextLevel(){
			
			if(!im_ConfigManager.isRated && !mHasShowedRateUs){
				Debug.LogFormat("========= GlobalManager.curSmallLevelNum : {0}",GlobalManager.curSmallLevelNum);
				if(GlobalManager.curSmallLevelNum == 5  && GlobalManager.curBigLevelNum <= 3){
				    sgn_RateUs.Fire();
					mHasShowedRateUs = true;
				    return;
				}
			}
			TurnAmbientLight(false,false);	
			ResumeAllTime();
			GlobalManager.isFromMenuScene = false;
			GlobalManager.GotoNextLevel();
		}
		
		IEnumerator CompletedAllLevelsDelayShow()
		{
			yield return new WaitForSeconds(2.5f);

			Debug.Log("Completed All Levels.!!! ");
			// Sound
			im_SoundManager.PlaySound(ESoundFX.sound_alllevelcompleted, false);						
			sgn_AllLevelsCompleted.Fire ();
		}
		
		public void LevelFailed()
		{
			Debug.Log("Level Failed.");
			
			// Only the first failure after the start counts, and none after a win. Sound plays only
			// if the level was still running.
			if (isPlayerWin || isPlayerDead){return;}
			// Sound
			if(isPlaying == true){im_SoundManager.PlaySound(ESoundFX.sound_failed, false);}
				
			isPlayerDead = true;
			isPlaying = false;
			
			// Track level failed event.
			KM3rdSDKManager.Instance.GALevelFailed(GlobalManager.GetCurLevelName());
			im_AsyncProcessor.StartCoroutine(LevelFailedDelayShow());
		}
		
		IEnumerator LevelFailedDelayShow()
		{
			yield return new WaitForSeconds(1.2f);
			
			sgn_GameLevelFailed.Fire ();			
			KMADManager.Instance.ShowAD();
		}
		
		/// <summary>
		/// A timeScale of 0 also stalls WaitForSeconds delays until ResumeAllTime.
		/// </summary>
		public void StopAllTime(){
			
			Time.timeScale = 0f;
			
		}
		
		public void ResumeAllTime(){
			
			Time.timeScale = 1f;
			
		}

		/// <summary>
		/// playerInfo exists only after InitCurLevel, so these accessors need it to have run.
		/// </summary>
		public int GetPlayerInfoDirection(){	
			return playerInfo.curDirection;
		}
		
		public void SetPlayerObj(GameObject obj){
			playerInfo.playerObj = obj;	

		}

		public int GetPlayerInfoJump(){	
			return playerInfo.curPlayerJump;
		}
		
		public void SetPlayerInfoDirection(int dir){
			playerInfo.curDirection = dir;
		}
		
		public void SetPlayerInfoJump(int jump){
			playerInfo.curPlayerJump = jump;
		}

		/// <summary>
		/// An argument of false sends the notification "false"; true wins when the key is held and
		/// otherwise sends "true".
		/// </summary>
		public void SetPlayerReachDest(bool is_reached){
			
			Debug.LogFormat("====== Reached Destination.. {0}", is_reached);
			if (!is_reached) {
				sgn_ShowGameKeyNotification.Fire("false");	
			} else if (hasGetKey) {
				LevelSucceed();
			} else {
				sgn_ShowGameKeyNotification.Fire("true");
			}
		}
		/// <summary>
		/// The count is passed to FinishAndUnlockNextLevel when the level succeeds.
		/// </summary>
		public void GetAStar(){
			curStarCount++;
		}
		
		/// <summary>
		/// Turns on the destination effect as soon as the key is taken, the same effect
		/// LevelSucceed turns on.
		/// </summary>
		public void GetKey(){
			sgn_UpdateGameKey.Fire();
			hasGetKey = true;
			if (objDestination != null) {objDestination.GetComponent<ObjDestination>().SetDestFX(true);}
		}
		
		/// <summary>
		/// Ignores calls within 1 s of the last accepted one, so holding X or the touch button
		/// cannot chain swaps. Play stops until WaitForResumePlayer restarts it 0.5 s later.
		/// </summary>
		public void ExchangePlayer(){
			
			if((Time.time - mLastExchangeAt) < 1f){return;}
			mLastExchangeAt = Time.time;
				
			isPlaying = false;
			
			DoExchangePlayer();
		
		}
		
		/// <summary>
		/// The lowest and the highest Player swap places (a lone player is both), with collisions
		/// off until play resumes 0.5 s later.
		/// </summary>
		public void DoExchangePlayer(){
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			// Needs at least one Player-tagged object; with an empty array, players[0] throws.
			lower_obj = players[0];
			upper_obj = players[0];
			foreach (GameObject player in players) {
				if (player.transform.position.y < lower_obj.transform.position.y) {lower_obj = player;}
				if (player.transform.position.y > upper_obj.transform.position.y) {upper_obj = player;}
			}
			pos01 = lower_obj.transform.position;
			pos02 = upper_obj.transform.position;

			// Collisions are off while the two are moved into each other's spot; the pair is kept
			// in fields so the resume coroutine re-enables the same two.
			lower_obj.GetComponent<CharacterController>().detectCollisions = false;
			upper_obj.GetComponent<CharacterController>().detectCollisions = false;
			lower_obj.transform.position = pos02;
			upper_obj.transform.position = pos01;

			im_AsyncProcessor.StartCoroutine(WaitForResumePlayer());
		}
		
		IEnumerator WaitForResumePlayer()
		{
			yield return new WaitForSeconds(0.5f);

			isPlaying = true;
			isSceneObjPausing = false;
			
			lower_obj.GetComponent<CharacterController>().detectCollisions = true;
			upper_obj.GetComponent<CharacterController>().detectCollisions = true;
		}
		
		GameObject fxExchange;
		GameObject fxExchangeCenter;
		
		GameObject lower_obj;
		GameObject upper_obj;
		Vector3 pos01;
		Vector3 pos02;
		Ray ray;
		
		public void Update(){
	
		}
		
		
		
		/// <summary>
		/// Toggles gravity by flipping the flag and negating gravity, air-control acceleration,
		/// jump height and y scale, so two calls restore the original values. Example: gravity 20
		/// and height 2.5 become -20 and -2.5.
		/// </summary>
		public void ChangePlayerGravity(GameObject playerObj){
			playerObj.GetComponent<Controller2D>().movement.isInverseGravity = !playerObj.GetComponent<Controller2D>().movement.isInverseGravity;
			playerObj.GetComponent<Controller2D>().movement.gravity *= -1;
			playerObj.GetComponent<Controller2D>().movement.inAirControlAcceleration *= -1;
			playerObj.GetComponent<Controller2D>().jump.height *= -1 ;
			
			playerObj.transform.localScale = new Vector3(playerObj.transform.localScale.x,
			playerObj.transform.localScale.y * -1,playerObj.transform.localScale.z);	
		}
	
		public void ChangePlayerHorizontalDir(GameObject playerObj){
			playerObj.GetComponent<Controller2D>().movement.isInverseHorizontal = !playerObj.GetComponent<Controller2D>().movement.isInverseHorizontal;	
		}
		
		/// <summary>
		/// Sets absolute values, scale 1 and jump height 4, rather than scaling the current ones.
		/// </summary>
		public void ChangePlayerToBigBody(GameObject playerObj){
			
			playerObj.GetComponent<Controller2D>().movement.isBigBody = true;
			playerObj.transform.localScale = new Vector3(1,1,1);	
			playerObj.GetComponent<Controller2D>().jump.height = 4f;
			
		}
			
	}
}
