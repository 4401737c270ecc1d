// HotFix_Project、HotFix_Project.Scene_Main：只被 DropItemList 用 using 引用，其中没有类型
namespace HotFix_Project.Scene_Main
{
}

// Utage：Utage 视觉小说插件的命名空间，DropItemList 引用了它，但没有用到其中的类型
namespace Utage
{
}
