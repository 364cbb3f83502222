using UnityEngine;

/// <summary>
/// 建議使用耳機畫面
/// </summary>
public class UIMenu00UseEarPhoneSuggestionView : MonoBehaviour
{
}
