// HaloAssetBundle：项目的命名空间，只被 using 引用（UITexture），其中没有类型
namespace HaloAssetBundle
{
}
