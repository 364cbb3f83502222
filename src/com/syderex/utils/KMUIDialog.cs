using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace com.syderex.utils
{
	public enum EKMDialogType
	{
		OK
	}

	/// <summary>
	/// A message dialog, copied from KMUIDialogInstaller's prefab under the "Dialog_Root" transform.
	/// Its OK button closes it, then calls the callback when there is one.
	/// </summary>
	public class KMUIDialog : MonoBehaviour
	{
		public Text txtMessage;
		public Button btnOK;

		[Inject(Id = "Dialog_Root")]
		private RectTransform im_DialogRoot;

		private Action mCallback;

		public void Init(EKMDialogType dialog_type, string message, Action callback)
		{
			transform.SetParent(im_DialogRoot, false);
			txtMessage.text = message;
			mCallback = callback;
			btnOK.onClick.AddListener(BtnOKClick);
		}

		private void BtnOKClick()
		{
			CloseDialog();
			if (mCallback != null) {mCallback();}
		}

		public void CloseDialog()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Create() makes a new dialog from the prefab; Create(type, message, callback) also shows
		/// the message.
		/// </summary>
		public class Factory : Factory<KMUIDialog>
		{
			public KMUIDialog Create(EKMDialogType dialog_type, string message, Action callback)
			{
				KMUIDialog dialog = Create();
				dialog.Init(dialog_type, message, callback);
				return dialog;
			}
		}
	}
}
