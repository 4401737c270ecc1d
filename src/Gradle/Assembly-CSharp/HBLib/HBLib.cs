// HBLib：项目的基础库命名空间（HBLog 等仍在全局命名空间）
namespace HBLib
{
}
