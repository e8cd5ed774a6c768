using UnityEngine;
/// <summary>
/// 绘制管理类，用在技能和角色预置物体上
/// </summary>
public class UnitRender : BaseRender
{
   
}
