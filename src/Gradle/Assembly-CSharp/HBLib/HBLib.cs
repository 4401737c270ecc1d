// HBLib：项目的基础库命名空间（HBLog 等仍在全局命名空间）
namespace HBLib
{
}

// HBLib.Utils：只被 ShowObjectLayer 用 using 引用，其中没有类型
namespace HBLib.Utils
{
}
