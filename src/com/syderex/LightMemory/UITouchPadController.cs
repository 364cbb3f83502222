using UnityEngine;
using Zenject;
using com.syderex.LightMemory;

namespace com.syderex.LightMemory {
/// <summary>
/// Bridges the on-screen touch buttons to GameManager's shared player input. The OnTouchPad*
/// methods only record button state; Update turns that state into direction, jump and exchange
/// requests every frame.
/// </summary>
public class UITouchPadController : MonoBehaviour {
	[Inject]
	private GameManager im_GameManager;
	
	private bool isBtnLeftDown;  
	private bool isBtnRightDown;
	private bool isBtnJumpDown;
	private bool isBtnExchangeDown;
	// C# Singleton:
	private static UITouchPadController instance;
	
	/// <summary>
	/// Latch so one press gives one jump. It is cleared when a jump is sent and set again only when
	/// the jump button is released.
	/// </summary>
	bool mReadyToJump = true;

	public static UITouchPadController Instance 
	{
		get{
			// instance will only be null if it is accessed
			// before UITouchPadController.Awake is called
			// e.g. another script's Awake calls into it
			if ( instance == null )
				instance = (UITouchPadController)FindObjectOfType (typeof(UITouchPadController));

			// this is for safety in the editor
			if ( !instance )
				UnityEngine.Debug.LogError ("UITouchPadController could not find itself!");

			return instance; 
		}
	}

	public void OnTouchPadLeftDown()  
	{  
		isBtnLeftDown = true;  
	}  

	public void OnTouchPadLeftUp()  
	{  
		isBtnLeftDown = false;  
	}
	
	public void OnTouchPadRightDown()  
	{  
		isBtnRightDown = true;  
	}  
	
	public void OnTouchPadRightUp()  
	{  
		isBtnRightDown = false;  
	}
	
	public void OnTouchPadJumpDown()  
	{  
		isBtnJumpDown = true;  
	}  
	
	public void OnTouchPadJumpUp() 
	{  
		isBtnJumpDown = false;  
		mReadyToJump = true;
	}
	
	public void OnTouchPadExchangeDown()  
	{  
		isBtnExchangeDown = true;  
	}  
	
	public void OnTouchPadExchangeUp() 
	{  
		isBtnExchangeDown = false;  
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (im_GameManager == null) {return;}
		
		// Left wins when both are held. The direction is written every frame, so 0 goes out when
		// neither button is held.
		if (isBtnLeftDown == true) {
			im_GameManager.SetPlayerInfoDirection(-1);
		} else if (isBtnRightDown == true) {
			im_GameManager.SetPlayerInfoDirection(1);
		} else {
			im_GameManager.SetPlayerInfoDirection(0);		
		}

		// To make sure if user leaves screen, player does not treat as pressing button forever.
		if (Input.GetMouseButton(0) == false) {
			isBtnLeftDown = false;  
			isBtnRightDown = false;
		}
		
		// The jump request is 1 for a single frame only; every other frame writes 0.
		if (mReadyToJump && isBtnJumpDown)
		{
			im_GameManager.SetPlayerInfoJump(1);
			mReadyToJump = false;
		}
		else
		{
			im_GameManager.SetPlayerInfoJump(0);
		}
		
		// Exchange is consumed after one frame. GameManager.ExchangePlayer also ignores calls
		// within 1 s of the last accepted one.
		if(isBtnExchangeDown){
			im_GameManager.ExchangePlayer();
			isBtnExchangeDown = false;
		}
	}
}
} // End of namespace com.syderex.LightMemory
