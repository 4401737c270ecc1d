// 物件层（0~4 为物件层1~5，5 为装饰层）到 Unity 图层的对应，区分厅内和厅外（走廊）
public static class LayerProperty
{
    private const int DecorateLayer = 5;

    public static int layerValue(int layer, bool isInHall)
    {
        if (layer >= DecorateLayer)
        {
            return isInHall ? MyGlobal.Layer_Hall : MyGlobal.Layer_Corrider;
        }
        if (layer < 0)
        {
            layer = 0;
        }
        // Negative layers clamp to the first thing layer. Layer 2 in the hall gives
        // Layer_Hall_Thing1 + 2, so those Unity layers must be consecutive.
        return (isInHall ? MyGlobal.Layer_Hall_Thing1 : MyGlobal.Layer_Corrider_Thing1) + layer;
    }
}
