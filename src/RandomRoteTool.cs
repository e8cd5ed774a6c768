/*
 * OnUpdate rotates the object in world space by Euler angles, in degrees, equal to the components
 * of a random unit vector picked in OnStart. With m_NeedRegister set, Awake registers it with the
 * game manager's update list and OnDestroy removes it.
 */
using UnityEngine;

public class RandomRoteTool : MonoBehaviour, IUpdate
{
    public bool m_NeedRegister;

    private Vector3 m_Rote;

    public void Destroy()
    {
    }

    public void Enable()
    {
    }

    public void OnAwake()
    {
    }

    public void OnFixUpdate(float _time)
    {
    }

    public void OnLateUpdate(float _time)
    {
    }

    public void OnStart()
    {
        m_Rote = Random.onUnitSphere;
    }

    public void OnUpdate(float _time)
    {
        // This overload takes Euler angles rather than an axis, so each call turns by under one
        // degree per axis.
        transform.Rotate(m_Rote, Space.World);
    }

    private void Awake()
    {
        if (m_NeedRegister)
        {
            GameManager.Instance.RegisterUpdateObj(this);
        }
    }

    private void OnDestroy()
    {
        if (m_NeedRegister)
        {
            GameManager.Instance.RemoveUpdateObj(this);
        }
    }
}
