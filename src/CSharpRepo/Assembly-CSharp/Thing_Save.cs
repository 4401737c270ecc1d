// Thing_Save：只被 FindUIObject 用 using 引用，其中没有类型
namespace Thing_Save
{
}
