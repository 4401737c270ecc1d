using System.Runtime.InteropServices;

namespace WindowCommon
{
    /// <summary>
    /// 保存文件弹窗调取
    /// </summary>
    public class SaveFileDlgLog
    {
        /// <summary>
        /// 显示保存文件对话框
        /// </summary>
        [DllImport("Comdlg32.dll", EntryPoint = "GetSaveFileName", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
        public static extern bool GetSaveFileName([In, Out] SaveFileDlg saveFileDlg);
    }
}
