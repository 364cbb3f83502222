/*
 * Moves a platform from its start position toward a target marker, hides it on arrival, and after
 * disappearTime seconds resets it and repeats. Update and the two coroutines share mIsHolding:
 * while it is true, Update does nothing. This lets the opening hold, the hidden wait and each
 * later hold run between trips. Awake must capture the start position before Start's first
 * StartAndHold restores it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 共用性高，勿亂改
/// 通用障礙物啟動腳本：向前移動（消失），停留一段時間
/// </summary>
public class ObjPlatformerForward : MonoBehaviour
{

	public GameObject platformObj;
	public GameObject targetPos;
	public float speed=0.1f;
	public float disappearTime=2;
	public float timeOfStartHold;
	private Vector3 originalPos;
	private bool mIsHolding;

	void Awake(){
		originalPos = platformObj.transform.position;
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(StartAndHold());
	}
	
	// Update is called once per frame
	void Update()
	{
		if(mIsHolding){
			return;
		}
		// The factor 5 turns the default speed of 0.1 into a step of 0.5 units per second.
		float step = speed * Time.deltaTime *5;
		platformObj.transform.position=Vector3.MoveTowards(platformObj.transform.position,targetPos.transform.position,step);
		if(Vector3.Distance(platformObj.transform.position,targetPos.transform.position)<0.1f){
			platformObj.SetActive(false);
			mIsHolding = true;
			StartCoroutine(WaitAndShowAgain());
		}
	}

	//等待一定時間後，可以重新出現
	IEnumerator WaitAndShowAgain()
	{
		yield return new WaitForSeconds(disappearTime);
		StartCoroutine(StartAndHold());
	}

	//等待頭尾時間
	IEnumerator StartAndHold()
	{
		mIsHolding = true;
		platformObj.transform.position = originalPos;//恢復初始位置
        platformObj.SetActive(true);
		yield return new WaitForSeconds(timeOfStartHold);
		mIsHolding = false;
	}
	
	private void OnDrawGizmos() {
		if(null != targetPos) {
			Gizmos.DrawLine(platformObj.transform.position, targetPos.transform.position);
		}
	}
}
