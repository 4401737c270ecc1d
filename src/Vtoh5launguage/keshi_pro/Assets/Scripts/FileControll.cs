/*
 * Shows the Windows open and save dialogs for the tracing image through Comdlg32. OpenFile and
 * SaveFile each build a dialog structure with NewDlg and pass it to ShowDlg, which resets the
 * static error fields, calls the native dialog and succeeds only when a path came back. After a
 * false result, callers can read isFileError to tell a failure from a cancel.
 */
using System;
using System.Runtime.InteropServices;
using WindowCommon;

namespace HBControll {

	/// <summary>
	/// 临摹图的本地文件打开/保存弹窗（Windows 通用对话框）
	/// </summary>
	public class FileControll {

		//上一次弹窗是否出错（没有弹窗或调用失败），取消选择不算出错
		public static bool isFileError = false;

		public static string errorTip = string.Empty;

		const int OFN_OVERWRITEPROMPT = 0x00000002;
		const int OFN_NOCHANGEDIR = 0x00000008;
		const int OFN_PATHMUSTEXIST = 0x00000800;
		const int OFN_FILEMUSTEXIST = 0x00001000;
		const int OFN_EXPLORER = 0x00080000;

		[DllImport("Comdlg32.dll", EntryPoint = "GetOpenFileName", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
		static extern bool GetOpenFileName([In, Out] SaveFileDlg openFileDlg);

		/// <summary>
		/// 选择要导入的图片，path 为 WWW 可读的 file:/// 地址
		/// </summary>
		public static bool OpenFile(out string path) {
			path = string.Empty;
			SaveFileDlg dlg = NewDlg("导入临摹图", OFN_EXPLORER | OFN_FILEMUSTEXIST | OFN_PATHMUSTEXIST | OFN_NOCHANGEDIR);
			if(!ShowDlg(dlg, false)) {
				return false;
			}
			path = "file:///" + dlg.file.Replace("\\", "/");
			return true;
		}

		/// <summary>
		/// 选择导出的 jpg 文件，path 为本地文件路径
		/// </summary>
		public static bool SaveFile(out string path) {
			path = string.Empty;
			SaveFileDlg dlg = NewDlg("导出临摹图", OFN_EXPLORER | OFN_PATHMUSTEXIST | OFN_OVERWRITEPROMPT | OFN_NOCHANGEDIR);
			// If the user types no extension, the dialog appends .jpg.
			dlg.defExt = "jpg";
			if(!ShowDlg(dlg, true)) {
				return false;
			}
			path = dlg.file;
			return true;
		}

		static SaveFileDlg NewDlg(string title, int flags) {
			SaveFileDlg dlg = new SaveFileDlg();
			dlg.structSize = Marshal.SizeOf(dlg);
			// Each filter entry is display text and pattern separated by a null character, and a
			// double null ends the list.
			dlg.filter = "图片文件(*.jpg;*.png)\0*.jpg;*.jpeg;*.png\0\0";
			// The dialog writes the chosen path into this null-filled buffer, so its 260
			// characters cap the path length.
			dlg.file = new string('\0', 260);
			dlg.maxFile = dlg.file.Length;
			dlg.fileTitle = new string('\0', 64);
			dlg.maxFileTitle = dlg.fileTitle.Length;
			dlg.title = title;
			dlg.flags = flags;
			return dlg;
		}

		static bool ShowDlg(SaveFileDlg dlg, bool isSave) {
			isFileError = false;
			errorTip = string.Empty;
			try {
				bool ok = isSave ? SaveFileDlgLog.GetSaveFileName(dlg) : GetOpenFileName(dlg);
				// A cancel returns false here while isFileError stays false.
				return ok && !string.IsNullOrEmpty(dlg.file);
			} catch(Exception e) {
				//非Windows系统没有 Comdlg32
				isFileError = true;
				errorTip = "无法打开文件窗口：" + e.Message;
				return false;
			}
		}
	}
}
