/*
 * Maps the dragged handle, found by its GameObject name, to the normalized pivot of the opposite
 * edge or corner, with (0,0) at bottom-left. The left-top handle gives (1,0), the bottom-right
 * corner.
 */
using UnityEngine;

/// <summary>
/// 缩放点事件：拖拽点对应的中心点
/// </summary>
public partial class ScalePointEvent
{
    /// <summary>
    /// 拖哪个点，就以对边（对角）为中心点，缩放时对边不动
    /// </summary>
    private void GetPiovt(out Vector2 pivot)
    {
        switch (gameObject.name)
        {
            case ScalePointManage.tag_leftT: pivot = new Vector2(1, 0); break;
            case ScalePointManage.tag_leftM: pivot = new Vector2(1, 0.5f); break;
            case ScalePointManage.tag_leftB: pivot = new Vector2(1, 1); break;
            case ScalePointManage.tag_rightT: pivot = new Vector2(0, 0); break;
            case ScalePointManage.tag_rightM: pivot = new Vector2(0, 0.5f); break;
            case ScalePointManage.tag_rightB: pivot = new Vector2(0, 1); break;
            case ScalePointManage.tag_topM: pivot = new Vector2(0.5f, 0); break;
            case ScalePointManage.tag_bottomM: pivot = new Vector2(0.5f, 1); break;
            // Any other name, including a centre handle, scales about the middle.
            default: pivot = new Vector2(0.5f, 0.5f); break;
        }
    }
}
