// Stand-in for the product's backend and upload service, written for this project from the client's requests: the store.
// A folder of plain JSON records, one folder per kind, read from disk on every request (so hand edits are seen at once):
//   users/<name>.json            {"id","name","password","nick","phone","public"}
//   categories/thing/<id>.json   {"id","name","parent_id","sort"}      (also categories/rawthing, categories/case)
//   rawthings/<id>.json          {"id","name","cover","asset_file","category_id"}
//   things/<id>.json             {"id","type":1,"name","cover","asset_file","category_id","original_id","owner"}
//   groups/<id>.json             {"id","type":2,"name","cover","asset_file","category_id","child_ids":[...],"owner"}
//   halls/<id>.json              {"id","name","cover","asset_file","asset_lmd"}
//   housetypes/<id>.json         {"id","hall","hotel","description","cover","asset_file","painting_file","styles","material_ids":[...],"owner"}
//   cases/<id>.json              {"id","name","description","category_id","cover","asset_file","hall_type","hall_id","house_id","material_ids":[...],"owner","shared","share_phones"}
//   common/<id>.json, houseresources/<id>.json   {"id","name","asset_file"}
//   voices/<id>.json             {"id","cname","list":[{"model","type","path","duration"}]}   (the voice guide of a case or category id, or of a case name; duration in ms)
//   favourites/<user>.json       {"user","material_ids":[...]}
//   files/<name>                 uploaded and downloadable files; records hold "files/<name>"
//   log/exception.log, log/sms.log
//   vrcases/, vrhotels/, vr/<vr_name>/   the PC launcher's lists and scenes (see VrLists.cs)
//   triggers/, files/music/   the case audio's trigger zones and their audio (see CaseAudio.cs)
// things and groups share one id space (both are addressed as /material/<id>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal class Store
{
    public readonly string Root;
    public readonly object Sync = new object();

    public Store(string root)
    {
        Root = Path.GetFullPath(root);
        Directory.CreateDirectory(Root);
    }

    public string Dir(string kind)
    {
        return Path.Combine(Root, kind.Replace('/', Path.DirectorySeparatorChar));
    }

    // ---- records with an id

    public List<JObject> All(string kind)
    {
        List<JObject> list = new List<JObject>();
        string dir = Dir(kind);
        if (!Directory.Exists(dir))
        {
            return list;
        }
        foreach (string file in Directory.GetFiles(dir, "*.json"))
        {
            JObject rec = ReadFile(file);
            if (rec != null)
            {
                list.Add(rec);
            }
        }
        list.Sort(delegate (JObject a, JObject b) { return Int(a["id"]).CompareTo(Int(b["id"])); });
        return list;
    }

    public JObject Get(string kind, int id)
    {
        if (id <= 0)
        {
            return null;
        }
        string file = Path.Combine(Dir(kind), id + ".json");
        if (File.Exists(file))
        {
            JObject rec = ReadFile(file);
            if (rec != null && Int(rec["id"]) == id)
            {
                return rec;
            }
        }
        foreach (JObject rec in All(kind))
        {
            if (Int(rec["id"]) == id)
            {
                return rec;
            }
        }
        return null;
    }

    public void Put(string kind, JObject rec)
    {
        WriteFile(Path.Combine(Dir(kind), Int(rec["id"]) + ".json"), rec);
    }

    public int NextId(params string[] kinds)
    {
        int max = 0;
        foreach (string kind in kinds)
        {
            foreach (JObject rec in All(kind))
            {
                max = Math.Max(max, Int(rec["id"]));
            }
        }
        return max + 1;
    }

    // ---- documents with a name (users, favourites)

    public JObject ReadDoc(string kind, string name)
    {
        string file = Path.Combine(Dir(kind), SafeName(name) + ".json");
        return File.Exists(file) ? ReadFile(file) : null;
    }

    public void WriteDoc(string kind, string name, JObject doc)
    {
        WriteFile(Path.Combine(Dir(kind), SafeName(name) + ".json"), doc);
    }

    public List<JObject> Users()
    {
        List<JObject> list = new List<JObject>();
        string dir = Dir("users");
        if (Directory.Exists(dir))
        {
            foreach (string file in Directory.GetFiles(dir, "*.json"))
            {
                JObject rec = ReadFile(file);
                if (rec != null)
                {
                    list.Add(rec);
                }
            }
        }
        return list;
    }

    // writes the user back to the file it came from (found by name), else to users/<name>.json
    public void SaveUser(JObject user)
    {
        string name = Str(user["name"]);
        string dir = Dir("users");
        if (Directory.Exists(dir))
        {
            foreach (string file in Directory.GetFiles(dir, "*.json"))
            {
                JObject rec = ReadFile(file);
                if (rec != null && Str(rec["name"]) == name)
                {
                    WriteFile(file, user);
                    return;
                }
            }
        }
        WriteDoc("users", name, user);
    }

    // ---- files

    // stores the bytes as files/<name> and returns the record path "files/<name>"
    public string SaveFile(string name, byte[] data)
    {
        string dir = Dir("files");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, name), data);
        return "files/" + name;
    }

    // the disk path of files/<name>, or null when it is not a plain file inside files/
    public string FilePath(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        string dir = Path.GetFullPath(Dir("files"));
        string path = Path.GetFullPath(Path.Combine(dir, name.Replace('/', Path.DirectorySeparatorChar)));
        if (!path.StartsWith(dir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
        {
            return null;
        }
        return path;
    }

    public void AppendLog(string name, string line)
    {
        string dir = Dir("log");
        Directory.CreateDirectory(dir);
        File.AppendAllText(Path.Combine(dir, name), line.Replace("\r", " ").Replace("\n", " ") + "\n", new UTF8Encoding(false));
    }

    // ---- helpers

    public static int Int(JToken token)
    {
        if (token == null || token.Type == JTokenType.Null)
        {
            return 0;
        }
        if (token.Type == JTokenType.Integer)
        {
            return (int)(long)token;
        }
        int value;
        return int.TryParse(token.ToString().Trim(), out value) ? value : 0;
    }

    public static string Str(JToken token)
    {
        if (token == null || token.Type == JTokenType.Null)
        {
            return string.Empty;
        }
        return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
    }

    public static List<int> Ids(JToken token)
    {
        List<int> ids = new List<int>();
        JArray array = token as JArray;
        if (array != null)
        {
            foreach (JToken item in array)
            {
                int id = Int(item);
                if (id > 0 && !ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
        }
        return ids;
    }

    public static string SafeName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return "_guest";
        }
        StringBuilder sb = new StringBuilder();
        foreach (char c in name)
        {
            sb.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
        }
        string safe = sb.ToString().Trim('.');
        return safe.Length == 0 ? "_" : safe;
    }

    static JObject ReadFile(string file)
    {
        try
        {
            using (JsonTextReader reader = new JsonTextReader(new StreamReader(file, Encoding.UTF8)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return JObject.Load(reader);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Server: skipped bad record " + file + ": " + e.Message);
            return null;
        }
    }

    static void WriteFile(string file, JObject rec)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, rec.ToString(Formatting.Indented) + "\n", new UTF8Encoding(false));
    }
}
