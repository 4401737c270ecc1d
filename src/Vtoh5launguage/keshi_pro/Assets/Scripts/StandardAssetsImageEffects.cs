// UnityStandardAssets.ImageEffects：Standard Assets 图像特效的命名空间，ControllFuction 引用了它，但没有用其中的类型
namespace UnityStandardAssets.ImageEffects
{
}
