// Stand-in for TextMesh Pro (TMPro): a text whose textInfo comes from its text, one character info
// per character with four vertex colours, visible unless blank. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public enum TMP_VertexDataUpdateFlags { None = 0, Colors32 = 16 }

	public struct TMP_CharacterInfo
	{
		public int materialReferenceIndex;
		public int vertexIndex;
		public bool isVisible;
	}

	public struct TMP_MeshInfo
	{
		public Color32[] colors32;
	}

	public class TMP_TextInfo
	{
		public int characterCount;
		public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
		public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];
	}

	public class TMP_Text : UnityEngine.UI.Graphic
	{
		[SerializeField] string m_text = "";
		TMP_TextInfo mTextInfo;

		public string text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? "";
				if (mTextInfo != null) Refresh();
			}
		}

		public TMP_TextInfo textInfo
		{
			get
			{
				if (mTextInfo == null)
				{
					mTextInfo = new TMP_TextInfo();
					Refresh();
				}
				return mTextInfo;
			}
		}

		void Refresh()
		{
			int count = m_text.Length;
			mTextInfo.characterCount = count;
			mTextInfo.characterInfo = new TMP_CharacterInfo[count];
			var colors = new Color32[count * 4];
			for (int i = 0; i < colors.Length; i++) colors[i] = color;
			mTextInfo.meshInfo[0].colors32 = colors;
			for (int i = 0; i < count; i++)
			{
				mTextInfo.characterInfo[i] = new TMP_CharacterInfo
				{
					vertexIndex = i * 4,
					isVisible = !char.IsWhiteSpace(m_text[i])
				};
			}
		}

		/// <summary>Nothing to push to a mesh here: the colours stay in textInfo.</summary>
		public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }
	}
}
