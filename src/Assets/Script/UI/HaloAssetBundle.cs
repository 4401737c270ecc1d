// HaloAssetBundle：只被 UITexture 用 using 引用，其中没有类型
namespace HaloAssetBundle
{
}
