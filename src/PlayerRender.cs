using UnityEngine;

/// <summary>
/// 角色绘制的管理，用在脚本上,可以在角色不同部位绑定特效
/// </summary>
public class PlayerRender : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
