using UnityEngine;

/// <summary>
/// プロジェクト共通の MonoBehaviour 基底
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
}
