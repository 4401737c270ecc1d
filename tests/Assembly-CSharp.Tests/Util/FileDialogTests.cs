using HBControll;
using Xunit;

namespace Tests.Util
{
    // PLAN-13 / UTIL-6: the tracing image's open and save dialogs (comdlg32, through SaveFileDlgLog for saving).
    // Without comdlg32 (any machine but Windows) both report the error that ControllFuction shows as a tip.
    public class FileDialogTests
    {
        [Fact]
        public void WithoutComdlg32BothDialogsReportTheError()
        {
            string path;
            Assert.False(FileControll.OpenFile(out path));
            // On failure the out path is empty, not null.
            Assert.Equal(string.Empty, path);
            Assert.True(FileControll.isFileError);
            Assert.Contains("Comdlg32", FileControll.errorTip);

            // Cleared so that the next assertion proves SaveFile set the flag itself and did not
            // inherit it from OpenFile.
            FileControll.isFileError = false;
            Assert.False(FileControll.SaveFile(out path));
            Assert.Equal(string.Empty, path);
            Assert.True(FileControll.isFileError);
            Assert.Contains("Comdlg32", FileControll.errorTip);
        }
    }
}
