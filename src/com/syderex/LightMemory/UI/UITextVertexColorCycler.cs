using System.Collections;
using UnityEngine;
using TMPro;

namespace com.syderex.LightMemory.UI
{
	/// <summary>
	/// 按鈕上的文字
	/// </summary>
	public class UITextVertexColorCycler : MonoBehaviour
	{

		private TMP_Text m_TextComponent;

		void Awake()
		{
			m_TextComponent = GetComponent<TMP_Text>();
		}


		/// <summary>
		/// Restarts on every enable. Unity stops the coroutine when the object is disabled.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(AnimateVertexColors());
		}
		
		
		/// <summary>
		/// Method to iterate through vertex colors.
		/// </summary>
		/// <returns></returns>
		IEnumerator AnimateVertexColors()
		{
			TMP_TextInfo textInfo = m_TextComponent.textInfo;

			int currentCharacter = 0;
			Color32 c0 = m_TextComponent.color;

			while (true)
			{
				// The character count is read on every pass, so text changes are picked up. Empty
				// text waits 0.25 s and checks again.
				int characterCount = textInfo.characterCount;

				// Early out if no characters
				if (characterCount == 0)
				{
					yield return new WaitForSeconds(0.25f);
					continue;
				}

				// Get index of material
				int materialIndex = textInfo.characterInfo[currentCharacter].materialReferenceIndex;

				// Get shortcut to vertex colors
				Color32[] newVertexColors = textInfo.meshInfo[materialIndex].colors32;

				// Get the index of the first vertex
				int vertexIndex = textInfo.characterInfo[currentCharacter].vertexIndex;

				// Only change the vertex colors if the text element is visible
				if (textInfo.characterInfo[currentCharacter].isVisible)
				{
					
					// Integer Range excludes the maximum, so grey levels run from 100 to 254,
					// always opaque.
					byte gamma = (byte) Random.Range(100, 255);

					c0 = new Color32(gamma, gamma, gamma, 255);
					// Now assign the color to all 4 vertices for the characters material.
					newVertexColors[vertexIndex + 0] = c0;
					newVertexColors[vertexIndex + 1] = c0;
					newVertexColors[vertexIndex + 2] = c0;
					newVertexColors[vertexIndex + 3] = c0;

					// New function which pushes (all) updated vertex data to the appropriate meshes when using either the Mesh Renderer or CanvasRenderer.
					m_TextComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
				}
			
				// One character changes every 0.1 s and the index wraps. With 5 characters, each
				// one is recoloured every 0.5 s.
				currentCharacter = (currentCharacter + 1) % characterCount;

				yield return new WaitForSeconds(0.1f);
			}
		}

	}
}
