/// <summary>
/// 生成的3D大厅所用的图层：厅内（hallClass == 1）的部件用宴会厅层，厅外（走廊）的用走廊层，与物件的装饰层一致
/// </summary>
public enum LayerTyple
{
	/// <summary>
	/// Members take their values from MyGlobal, so casting gives the layer number itself.
	/// </summary>
	Hall3dWall = MyGlobal.Layer_Hall,
	Hall3dFloor = MyGlobal.Layer_Corrider
}
