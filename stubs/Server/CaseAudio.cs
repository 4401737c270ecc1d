// Stand-in for the product's case-audio service on case3d.example (/test10/music/), written for this project from the
// client's requests: the trigger zones that ReadTriggerInfo reads and the zone audio that TriggerEvent fetches.
//   triggers/<id>.json   {"id","type","position":{"x","y","z"},"scale":{"x","z"},"audio":"files/music/c26/<name>.ogg"}
//   files/music/...      the audio, also served as /test10/music/...
using System.IO;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

public partial class StubServer
{
    const string MusicRoot = "/test10/music";

    // GET getCaseAudio.php: <TriggerInfo><Item><Type/><Position x y z/><Scale x z/><AudioClip path/></Item>...</TriggerInfo>,
    // after one line break (ReadTriggerInfo reads past the first character)
    Reply TriggerZones(Request req, int id)
    {
        XElement root = new XElement("TriggerInfo");
        foreach (JObject rec in m_Store.All("triggers"))
        {
            JObject pos = rec["position"] as JObject ?? new JObject();
            JObject scale = rec["scale"] as JObject ?? new JObject();
            root.Add(new XElement("Item",
                new XElement("Type", Store.Str(rec["type"])),
                new XElement("Position", Axis(pos, "x"), Axis(pos, "y"), Axis(pos, "z")),
                new XElement("Scale", Axis(scale, "x"), Axis(scale, "z")),
                new XElement("AudioClip", new XAttribute("path", FileUrl(req, rec["audio"])))));
        }
        Reply reply = new Reply();
        reply.Bytes = new UTF8Encoding(false).GetBytes("\n" + root.ToString(SaveOptions.DisableFormatting));
        reply.ContentType = "text/xml; charset=utf-8";
        return reply;
    }

    static XAttribute Axis(JObject o, string name)
    {
        return new XAttribute(name, o[name] == null ? 0.0 : (double)o[name]);
    }

    // GET /test10/music/<path>: the store's files/music/<path>
    Reply MusicFile(string path)
    {
        string file = m_Store.FilePath("music/" + path);
        if (file == null)
        {
            return Fail(404, "文件不存在: " + MusicRoot + "/" + path);
        }
        Reply reply = new Reply();
        reply.Bytes = File.ReadAllBytes(file);
        reply.ContentType = "audio/ogg";
        return reply;
    }
}
