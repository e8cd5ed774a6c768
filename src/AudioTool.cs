/*
 * Plays an attached AudioSource for a set time, then deactivates its own GameObject; a negative
 * time loops the clip instead.
 */
using UnityEngine;

public class AudioTool : BaseMonoScript
{
    public TimeBaseData m_AudioPlayTime;

    private AudioSource m_AudioSource;

    public override void OnAwake()
    {
        // Play uses this cached source, so OnAwake must run before any Play call.
        m_AudioSource = GetComponent<AudioSource>();
    }

    public override void OnUpdate(float _time)
    {
        if (!gameObject.activeSelf)
        {

            return;
        }

        if (m_AudioPlayTime.MaxTime < 0)
        {
            return;
        }

        // Deactivating the object when the timer completes makes later updates return at the
        // active check above.
        if (m_AudioPlayTime.UpdateTime(_time))
        {
            gameObject.SetActive(false);
        }
    }

    public void Play(float _time)
    {
        m_AudioPlayTime = new TimeBaseData(_time);

        // A negative time loops the clip.
        if (_time < 0)
        {
            m_AudioSource.loop = true;
        }
        else
        {
            m_AudioSource.loop = false;
        }

        m_AudioSource.Play();
    }
}
