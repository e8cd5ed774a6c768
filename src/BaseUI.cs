/// <summary>
/// 界面基类：UIManager 打开时调用 Load，关闭时调用 Release
/// </summary>
public abstract class BaseUI : BaseMonoScript
{
    public abstract EnumUIType GetUIType();

    public void Load()
    {
        OnLoad();
    }

    protected virtual void OnLoad()
    {
    }

    public virtual void Release()
    {
    }
}
