// HTC.UnityPlugin.Vive：Vive Input Utility 插件的命名空间，HandDirectionController 引用了它，但只用 SteamVR 的类型
namespace HTC.UnityPlugin.Vive
{
}
