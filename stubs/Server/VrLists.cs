// Stand-in for the product's backend, written for this project from the client's requests: the PC launcher's lists
// (MySettings.API_CaseListUrl and API_HotelListUrl, read by MainPage) and the zips of their scenes.
//   vrcases/<id>.json    {"id","name","subtitle","cover","vr_name","version","hall_id"}   hall_id 0: in the case list
//   vrhotels/<id>.json   {"id","name","subtitle","cover","halls":[{"id","name","cover","vr_name","version"}]}
//   vr/<vr_name>/...     a scene's files; /vr/<vr_name>.zip zips them on request under the folder <vr_name>/
// Ids of hotels, halls and cases are apart: the launcher keeps a hotel's rows in one table by id.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json.Linq;

public partial class StubServer
{
    // GET v1/vr/program: every case that is in no hall
    Reply VrCaseList(Request req, int id)
    {
        JArray list = new JArray();
        foreach (JObject rec in m_Store.All("vrcases"))
        {
            if (Store.Int(rec["hall_id"]) == 0)
            {
                list.Add(VrOut(req, rec, "name"));
            }
        }
        return Ok(list, string.Empty);
    }

    // GET v1/vr/hotel: the hotels, each with its halls and each hall with its cases
    Reply VrHotelList(Request req, int id)
    {
        List<JObject> cases = m_Store.All("vrcases");
        JArray list = new JArray();
        foreach (JObject hotel in m_Store.All("vrhotels"))
        {
            JObject o = new JObject();
            o["id"] = Store.Int(hotel["id"]);
            o["name"] = Store.Str(hotel["name"]);
            o["subtitle"] = Store.Str(hotel["subtitle"]);
            o["cover"] = FileUrl(req, hotel["cover"]);
            JArray halls = new JArray();
            JArray stored = hotel["halls"] as JArray;
            if (stored != null)
            {
                foreach (JToken token in stored)
                {
                    JObject hall = token as JObject;
                    if (hall == null)
                    {
                        continue;
                    }
                    JObject h = VrOut(req, hall, "name");
                    JArray hallCases = new JArray();
                    foreach (JObject rec in cases)
                    {
                        if (Store.Int(rec["hall_id"]) == Store.Int(hall["id"]))
                        {
                            hallCases.Add(VrOut(req, rec, "title"));
                        }
                    }
                    h["cases"] = hallCases;
                    halls.Add(h);
                }
            }
            o["halls"] = halls;
            list.Add(o);
        }
        return Ok(list, string.Empty);
    }

    // a case or hall as the launcher reads it (a hall's case names its name "title"); the url is its zip's
    static JObject VrOut(Request req, JObject rec, string nameKey)
    {
        string vrName = Store.Str(rec["vr_name"]);
        JObject o = new JObject();
        o["id"] = Store.Int(rec["id"]);
        o[nameKey] = Store.Str(rec["name"]);
        o["subtitle"] = Store.Str(rec["subtitle"]);
        o["cover"] = FileUrl(req, rec["cover"]);
        o["vr_name"] = vrName;
        o["version"] = Store.Str(rec["version"]);
        o["url"] = vrName.Length > 0 ? FileUrl(req, "vr/" + vrName + ".zip") : string.Empty;
        return o;
    }

    // /vr/<vr_name>.zip: the files of vr/<vr_name>/, under the folder <vr_name>/
    Reply VrZip(string file)
    {
        string vrName = file.EndsWith(".zip", StringComparison.Ordinal) ? file.Substring(0, file.Length - 4) : string.Empty;
        string dir = Path.Combine(m_Store.Dir("vr"), vrName);
        if (vrName.Length == 0 || Store.SafeName(vrName) != vrName || !Directory.Exists(dir))
        {
            return Fail(404, "文件不存在: /vr/" + file);
        }
        Reply reply = new Reply();
        using (MemoryStream ms = new MemoryStream())
        {
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (string path in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string name = vrName + "/" + path.Substring(dir.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
                    using (Stream entry = zip.CreateEntry(name).Open())
                    {
                        byte[] data = File.ReadAllBytes(path);
                        entry.Write(data, 0, data.Length);
                    }
                }
            }
            reply.Bytes = ms.ToArray();
        }
        reply.ContentType = "application/zip";
        return reply;
    }
}
