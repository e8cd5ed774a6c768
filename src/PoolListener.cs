/*
 * Sits on pooled objects and records their prefab, pool data and lifetime. When a lifetime above
 * zero runs out, the object deactivates itself. Deactivation then hands it to the global pool's
 * Unload unless unloading was turned off. Enabling resets the timer.
 */
using UnityEngine;

public class PoolListener : MonoBehaviour {

    //常驻池的物体允许卸载
    private bool CanUnload = true;

    public bool m_IsManager = true;
    public GameObject Prefab;
    public PoolData Data;
    public TimeBaseData Life;

    public void SetData(GameObject _prefab, PoolData _data, float _time, bool _ismanager) {
        Prefab = _prefab;
        Data = _data;
        Life = new TimeBaseData(_time);
        this.m_IsManager = _ismanager;
    }

    public void SetUnloadState(bool _canunload) {
        CanUnload = _canunload;
    }

    private void OnEnable()
    {
        if (Life != null)
        {
            Life.Reset();
        }
    }

    private void Update() {
        // A max time of zero or less means no lifetime; SetData must have set Life before the
        // first Update.
        if (Life.MaxTime <= 0) { return; }
        if (Life.UpdateTime(Time.deltaTime)) {
            gameObject.SetActive(false);
        }
    }


    private void OnDisable() {
        if (!CanUnload) { return; }
        // Only self-deactivation unloads; when a parent is disabled, activeSelf stays true and the
        // object is left alone.
        if (gameObject.activeSelf) { return; }

        BaseManager<GlobalPoolManager>.Instance.Unload(this);     
    }

    private void OnDestroy() {
        // Leaves the pool whether in use or asleep: a sleeper can be destroyed with its parent.
        BaseManager<GlobalPoolManager>.Instance.RemoveData(this);
    }
}
