using System.Collections;
using Xunit;

namespace Tests.Launcher
{
    // LAUNCH-1/3/5: the launcher's local database of downloads, as MainPage calls it (MainPage itself waits for LoadDiyScene).
    public class DbModelTests
    {
        private static DbModel.CaseModel Model(string sn, int type, string parent, int downstate)
        {
            DbModel.CaseModel model = new DbModel.CaseModel();
            model.sn = sn;
            model.title = "案例" + sn;
            model.scenename = "scene" + sn;
            model.version = "1.2";
            model.downurl = "http://127.0.0.1/files/" + sn + ".zip";
            model.type = type;
            model.parent = parent;
            model.downstate = downstate;
            return model;
        }

        [Fact]
        public void DownloadIsListedOnceDoneKeptAcrossOpensAndReplacedOnRedownload()
        {
            TestHost.Init();
            DbModel db = new DbModel();
            db.OpenDB();
            db.InsertCase(Model("7", 0, null, 2), false);
            Assert.Empty(db.GetCaseList("downstate = 1", false));
            db.UpdateCaseState("7", 1, 300, 300, 11, 22, false);
            db.CloseDB();

            db = new DbModel();
            db.OpenDB();
            ArrayList list = db.GetCaseList("downstate = 1", false);
            DbModel.CaseModel got = (DbModel.CaseModel)Assert.Single(list);
            Assert.Equal(new object[] { "7", "案例7", "scene7", "1.2", "http://127.0.0.1/files/7.zip", string.Empty },
                new object[] { got.sn, got.title, got.scenename, got.version, got.downurl, got.parent });
            Assert.Equal(new[] { 1, 300, 300, 11, 22, 0, 0 },
                new[] { got.downstate, got.totalsize, got.downsize, got.checksum, got.checksum2, got.hide, got.type });
            Assert.Empty(db.GetCaseList("downstate = 1", true));

            db.InsertCase(Model("7", 0, null, 2), false);
            Assert.Empty(db.GetCaseList("downstate = 1", false));
            Assert.Single(db.GetCaseList("downstate = 2", false));
            db.CloseDB();
        }

        [Fact]
        public void HotelRowsHideAndDelete()
        {
            TestHost.Init();
            DbModel db = new DbModel();
            db.OpenDB();
            db.InsertCase(Model("h1", 1, "hotel9", 2), true);
            db.InsertCase(Model("hotel9", 2, null, 0), true);
            db.UpdateCaseState("h1", 1, 10, 10, 1, 2, true);
            db.UpdateCaseHide("h1", 1, true);

            DbModel.CaseModel hotel = (DbModel.CaseModel)Assert.Single(db.GetCaseList("type = 2", true));
            Assert.Equal("hotel9", hotel.sn);
            DbModel.CaseModel hall = (DbModel.CaseModel)Assert.Single(db.GetCaseList("downstate = 1", true));
            Assert.Equal(new object[] { "hotel9", 1, 1 }, new object[] { hall.parent, hall.hide, hall.type });
            Assert.Empty(db.GetCaseList("type = 2", false));

            db.DeleteCase("h1", true);
            Assert.Empty(db.GetCaseList("downstate = 1", true));
            db.CloseDB();
        }
    }
}
