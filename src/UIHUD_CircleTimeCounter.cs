/*
 * Places a circular countdown image over a world position and drains its fill from full to empty,
 * destroying itself once the time runs out. Nothing happens until Init supplies the position and
 * the duration.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 時間條
/// </summary>
public class UIHUD_CircleTimeCounter : MonoBehaviour
{
	public RectTransform hudRectTransform;//對應到此物件
	public Canvas curCanvas;//產生此物件的Canvas
	public Image imgCounter;

	private bool mIsInit;
	private float mCountTimeOriginal=2;
	private float mCountTime=2;
	
	public void Init(Vector3 pos, float count_time){
		mCountTime = mCountTimeOriginal = count_time;
		mIsInit = true;
		MoveToObjPosition(pos);
	}
	
	private void MoveToObjPosition(Vector3 pos){
		
		var CanvasRect = curCanvas.GetComponent<RectTransform>();//自己Canvas大小
		// Aims one world unit below pos. The viewport value (0 to 1) times the canvas size, minus
		// half the size, gives an offset from the canvas centre; for example, x 0.75 on a
		// 1920-wide canvas yields 1440 - 960 = 480.
		var ViewportPosition = Camera.main.WorldToViewportPoint(pos-new Vector3(0,1,0));
		var WorldObject_ScreenPosition = new Vector2(
			((ViewportPosition.x * CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),
			((ViewportPosition.y * CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f)));
		hudRectTransform.anchoredPosition = WorldObject_ScreenPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(!mIsInit){
			return;
		}
		if(mCountTime<0){
			GameObject.Destroy(gameObject);
			return;
		}
		mCountTime-=Time.deltaTime;
		imgCounter.fillAmount = mCountTime/mCountTimeOriginal;
	}

}
