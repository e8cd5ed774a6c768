/*
 * Shows a monster's health bar: the HP image jumps straight to the new fraction, while the Light
 * image behind it drains down to match over 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MonsterHPUI : BaseMonoScript
{
    Image m_HP;
    Image m_Light;
    Tween m_HPTween;
    public override void OnAwake()
    {
        base.OnAwake();
        m_HP = transform.Find("Canvas/HPUI/HP").GetComponent<Image>();
        m_Light = transform.Find("Canvas/HPUI/Light").GetComponent<Image>();
        m_HPTween = null;

        transform.Find("Canvas").GetComponent<Canvas>().worldCamera = GameManager.Instance.MainCamera;
    }

    public void UpdateHP(float _curhp,float _maxhp)
    {
        float fill = _curhp / _maxhp;
        m_HP.fillAmount = fill;
        if(m_HPTween !=null)
        {
            m_HPTween.Kill();
        }

        // Only a drop is animated; equal or higher health snaps Light up at once. For example,
        // going from 60/100 to 40/100 tweens Light from 0.6 to 0.4.
        if(fill < m_Light.fillAmount)
        {
            m_HPTween = m_Light.DOFillAmount(fill, 0.3f).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                m_HPTween = null;
            });
        }
        else
        {
            m_Light.fillAmount = fill;
        }
    }
}
