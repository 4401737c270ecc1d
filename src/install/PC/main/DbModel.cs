/*
 * Keeps the launcher's records of downloaded cases, banquet halls and hotels in a SQLite file
 * under the persistent data path. OpenDB must run first: it opens the connection and creates two
 * tables with the same columns, caselist for case mode and hotellist for hotel mode, and each
 * other method picks one through TableName. Writes go through Execute, which binds name-value
 * pairs as SQL parameters; GetCaseList reads rows back into CaseModel objects by column position.
 * After CloseDB the connection is null until OpenDB runs again.
 */
using UnityEngine;
using System.Collections;
using Mono.Data.Sqlite;

/// <summary>
/// 启动器本地数据库（SQLite）：记录已下载的方案、宴会厅和酒店，方案模式和酒店模式各用一张表
/// </summary>
public class DbModel
{
    /// <summary>
    /// One row of either table; the fields follow the order of Columns.
    /// </summary>
    public class CaseModel
    {
        public string sn;
        public string title;
        public string subtitle;
        public string cover;
        public string scenename;
        public string version;
        public string downurl;
        public string parent;      // 酒店模式：上级宴会厅或酒店的sn
        public int downstate;      // 0 未下载 1 下载完成 2 下载中 3 下载失败
        public int totalsize;
        public int downsize;
        public int checksum;
        public int checksum2;
        public int hide;
        public int type;           // 0 方案 1 宴会厅 2 酒店
    }

    /// <summary>
    /// This order fixes the reader indices 0 to 14 in GetCaseList, so adding or moving a column
    /// means changing both.
    /// </summary>
    private const string Columns = "sn, title, subtitle, cover, scenename, version, downurl, parent, downstate, totalsize, downsize, checksum, checksum2, hide, type";

    private SqliteConnection connection;

    public void OpenDB()
    {
        // The database file is created on the first open if it is not there.
        connection = new SqliteConnection("Data Source=" + Application.persistentDataPath + "/launcher.db");
        connection.Open();
        string fields = "(sn TEXT PRIMARY KEY, title TEXT, subtitle TEXT, cover TEXT, scenename TEXT, version TEXT, downurl TEXT, parent TEXT,"
            + " downstate INTEGER, totalsize INTEGER, downsize INTEGER, checksum INTEGER, checksum2 INTEGER, hide INTEGER, type INTEGER)";
        // IF NOT EXISTS keeps the rows from earlier runs.
        Execute("CREATE TABLE IF NOT EXISTS caselist " + fields);
        Execute("CREATE TABLE IF NOT EXISTS hotellist " + fields);
    }

    public void CloseDB()
    {
        if (connection != null)
        {
            connection.Close();
            connection = null;
        }
    }

    // where：SQL条件，如 "downstate = 1"、"type = 2"
    public ArrayList GetCaseList(string where, bool hotelMode)
    {
        ArrayList list = new ArrayList();
        SqliteCommand cmd = connection.CreateCommand();
        // where is pasted after WHERE as it stands, so it must be a full condition; an empty
        // string leaves WHERE bare and the command fails.
        cmd.CommandText = "SELECT " + Columns + " FROM " + TableName(hotelMode) + " WHERE " + where;
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            CaseModel model = new CaseModel();
            model.sn = ReadString(reader, 0);
            model.title = ReadString(reader, 1);
            model.subtitle = ReadString(reader, 2);
            model.cover = ReadString(reader, 3);
            model.scenename = ReadString(reader, 4);
            model.version = ReadString(reader, 5);
            model.downurl = ReadString(reader, 6);
            model.parent = ReadString(reader, 7);
            // Integer columns are read without a null check; rows written by InsertCase always
            // hold values there.
            model.downstate = reader.GetInt32(8);
            model.totalsize = reader.GetInt32(9);
            model.downsize = reader.GetInt32(10);
            model.checksum = reader.GetInt32(11);
            model.checksum2 = reader.GetInt32(12);
            model.hide = reader.GetInt32(13);
            model.type = reader.GetInt32(14);
            list.Add(model);
        }
        reader.Close();
        return list;
    }

    // 开始下载时写入（同sn覆盖）
    public void InsertCase(CaseModel model, bool hotelMode)
    {
        // sn is the primary key, so an existing sn has its whole row replaced, resetting progress
        // and hide as well.
        Execute("INSERT OR REPLACE INTO " + TableName(hotelMode) + " (" + Columns + ") VALUES"
            + " (@sn, @title, @subtitle, @cover, @scenename, @version, @downurl, @parent, @downstate, @totalsize, @downsize, @checksum, @checksum2, @hide, @type)",
            "@sn", model.sn, "@title", model.title, "@subtitle", model.subtitle, "@cover", model.cover, "@scenename", model.scenename,
            "@version", model.version, "@downurl", model.downurl, "@parent", model.parent, "@downstate", model.downstate,
            "@totalsize", model.totalsize, "@downsize", model.downsize, "@checksum", model.checksum, "@checksum2", model.checksum2,
            "@hide", model.hide, "@type", model.type);
    }

    /// <summary>
    /// Only the progress and checksum columns change; an sn that is not in the table changes no row
    /// and raises no error.
    /// </summary>
    public void UpdateCaseState(string sn, int downstate, int totalsize, int downsize, int checksum, int checksum2, bool hotelMode)
    {
        Execute("UPDATE " + TableName(hotelMode) + " SET downstate = @downstate, totalsize = @totalsize, downsize = @downsize,"
            + " checksum = @checksum, checksum2 = @checksum2 WHERE sn = @sn",
            "@downstate", downstate, "@totalsize", totalsize, "@downsize", downsize, "@checksum", checksum, "@checksum2", checksum2, "@sn", sn);
    }

    public void UpdateCaseHide(string sn, int hide, bool hotelMode)
    {
        Execute("UPDATE " + TableName(hotelMode) + " SET hide = @hide WHERE sn = @sn", "@hide", hide, "@sn", sn);
    }

    public void DeleteCase(string sn, bool hotelMode)
    {
        Execute("DELETE FROM " + TableName(hotelMode) + " WHERE sn = @sn", "@sn", sn);
    }

    private string TableName(bool hotelMode)
    {
        return hotelMode ? "hotellist" : "caselist";
    }

    // args：参数名、值交替
    private void Execute(string sql, params object[] args)
    {
        SqliteCommand cmd = connection.CreateCommand();
        cmd.CommandText = sql;
        // Arguments are taken two at a time: "@sn", "a1" binds @sn to a1; an odd last element is
        // skipped.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            // Each name must be a string, or the cast throws.
            cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
        }
        cmd.ExecuteNonQuery();
    }

    private string ReadString(SqliteDataReader reader, int i)
    {
        // NULL text comes back as an empty string, so string fields of CaseModel are never null.
        return reader.IsDBNull(i) ? string.Empty : reader.GetString(i);
    }
}
