/// <summary>
/// 更新接口：GameManager 注册后按 OnAwake、Enable、OnStart 的顺序启动，之后每帧更新，移除时调用 Destroy
/// </summary>
public interface IUpdate
{
    void OnAwake();

    void Enable();

    void OnStart();

    void OnUpdate(float _time);

    void OnFixUpdate(float _time);

    void OnLateUpdate(float _time);

    void Destroy();
}
