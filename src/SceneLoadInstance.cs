/*
 * Reports to GameManager, on Awake, that the configured scene type has loaded.
 */
using UnityEngine;

public class SceneLoadInstance : MonoBehaviour
{
    public EnumSceneType m_SceneType;

    void Awake()
    {
        GameManager.Instance.LoadSceneOver(m_SceneType);
    }
}
