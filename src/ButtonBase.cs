using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script on a Button: a click calls OnClicked, and SetText sets the button's label.
/// </summary>
public class ButtonBase : MonoBehaviour
{
	private void Awake ()
	{
		GetComponent<Button> ().onClick.AddListener (OnClicked);
	}

	public void SetText (string text)
	{
		GetComponentInChildren<Text> ().text = text;
	}

	public virtual void OnClicked ()
	{
	}
}
