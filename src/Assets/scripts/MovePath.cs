/*
 * Builds a timed camera or object tour from path clips and plays it clip by clip with DOTween,
 * with a fade and an optional voice track between clips. Clips come from a "movepath" XML resource
 * (LoadPathFromXml) or are generated in code (AddPathClip), and all go into m_PathClips.
 * PlayMovePath resets the index and starts a fade. Each fade completion runs FadeFinished, which
 * starts the current clip's voice and builds that clip's tween sequence. The sequence's completion
 * runs PathClipFinished, which advances the index and fades again. The loop ends when the index
 * runs past the list, and OnPlayEnd then fires. m_isWaitFade keeps fades and play requests from
 * overlapping.
 */
using System.Collections;
using System.Globalization;
using System.Xml;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Networking;
using HBLib;
using LitJson;

public class MovePath : MonoBehaviour
{
    /// <summary>
    /// Kind of one tween step. IDLE is the default for parts read from unknown XML elements, and
    /// PlayPathClip builds no tween for it.
    /// </summary>
    private enum PathAniType
    {
        IDLE,
        MOVE,
        ROTATE,
        LOOKAT,
        PATH,
    };

    public enum PathClipType
    {
        MoveLine = 0,
        MoveLineRotate = 1,
        MoveCircle = 2,
    };

    /// <summary>
    /// One tween step of a clip. For MOVE the target is a local position, for ROTATE local Euler
    /// angles, and for LOOKAT or PATH the point to face.
    /// </summary>
    private class PathPart
    {
        public PathAniType type;
        public Vector3 to;
        public float duration;
        /// <summary>
        /// Zero means the step is appended after the previous ones. A positive value inserts it at
        /// that many seconds into the clip's sequence, so it can run alongside other steps.
        /// </summary>
        public float atTime = 0;
        /// <summary>
        /// Waypoints for a PATH step. The XML loader leaves this null when the path element has one
        /// child or none.
        /// </summary>
        public Vector3[] points = null;
        /// <summary>
        /// True when a PATH step carries a look-at target in "to" and the object should face it
        /// while following the path.
        /// </summary>
        public bool bLookat = false;

        public override string ToString()
        {
            string s = type + " " + to.ToString() + " d:" + duration + " t:" + atTime;
            if (type == PathAniType.PATH && points.Length > 1)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    s += " " + points[i].ToString();
                }
            }
            return s;
        }
    }

    /// <summary>
    /// One segment of the tour, played as one DOTween sequence between two fades.
    /// </summary>
    private class PathClip
    {
        /// <summary>
        /// Key used to fetch this clip's voice item. XML clips get 2, 3, 4… in file order, the
        /// generated intro clip gets 1, and AddPathClip defaults to 0.
        /// </summary>
        public int voiceType;

        public ArrayList parts = new ArrayList();
    }

    public VRCameraFade m_CameraFade;
    public Transform m_MoveObject = null;
    public TextAsset m_MovePathAsset = null;
    public string m_MovePathName = "";
    public string m_AlterName = "";

    /// <summary>
    /// When set, each new clip after the first has a one-in-three chance of going to index 1 (or
    /// index 4 once four clips exist) instead of the end, so play order can differ between loads.
    /// </summary>
    public bool m_RandomPlay = true;
    /// <summary>
    /// Step durations are multiplied by this value in PlayPathClip, so a speed of 2 makes every
    /// step take twice as many seconds.
    /// </summary>
    public float m_PlaySpeed = 1.0f;
    /// <summary>
    /// Sequence of the clip now playing. It is replaced for each clip and killed on stop or reinit.
    /// </summary>
    private Sequence tweenSeq;

    /// <summary>
    /// Ordered list of PathClip objects. Index 0 plays first.
    /// </summary>
    private ArrayList m_PathClips = new ArrayList();

    public event System.Action OnPlayBegin;
    public event System.Action OnPlayEnd;

    public bool IsPlaying
    {
        get { return m_isPlaying; }
    }

    private bool m_isPlaying = false;
    /// <summary>
    /// Index of the clip that the next FadeFinished will play. A value equal to the count means
    /// playback is over.
    /// </summary>
    private int m_currentClipIdx = 0;
    /// <summary>
    /// Set while a fade is running. PlayMovePath refuses to start or stop while it is set, and
    /// FadeFinished acts only when it is set, so stray fade events are ignored.
    /// </summary>
    private bool m_isWaitFade = false;

    private VoiceInfo m_voicePlay = null;

    // Use this for initialization
    void Start ()
    {
        // Loads from the inspector settings only if a move object exists and no clips were loaded
        // yet, for example by an earlier InitMovePath call.
        if (m_MoveObject && (m_MovePathAsset || m_MovePathName.Length > 0))
        {
            if (m_PathClips.Count < 1)
            {
                LoadPathFromXml(m_MovePathAsset, m_MovePathName, m_AlterName);
            }
        }
        if (m_CameraFade)
        {
            // Every fade completion drives the clip-to-clip loop through FadeFinished.
            m_CameraFade.OnFadeComplete += FadeFinished;
        }
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Clamps to the range 0.1 to 10. For example, 20 becomes 10 and 0.05 becomes 0.1.
    /// </summary>
    public void SetPlaySpeed(float speed)
    {
        if (speed > 10f)
        {
            speed = 10f;
        }
        else if (speed < 0.1f)
        {
            speed = 0.1f;
        }
        m_PlaySpeed = speed;
    }

    // 初始化移动物体
    public void InitMoveObject(Transform theObject)
    {
        m_MoveObject = theObject;
    }

    /// <summary>
    /// Stops any running sequence, drops all clips, resets playback state and then reloads. It
    /// returns true only if at least one clip was loaded.
    /// </summary>
    public bool InitMovePath(string pathName, string alterName, TextAsset pathAsset = null)
    {
        if (m_PathClips.Count > 0)
        {
            tweenSeq.Kill();
            m_PathClips.Clear();
        }
        m_isPlaying = false;
        m_currentClipIdx = 0;
        m_isWaitFade = false;

        m_MovePathAsset = pathAsset;
        m_MovePathName = pathName;
        m_AlterName = alterName;
        // Loading needs a non-empty pathName even when a pathAsset is passed, so an asset with an
        // empty name leaves the list empty.
        if (pathName.Length > 0)
        {
            LoadPathFromXml(pathAsset, m_MovePathName, m_AlterName);
        }

        return (m_PathClips.Count > 0) ? true : false;
    }

    /// <summary>
    /// Starts the tour from the first clip when bPlay is true, or ends it when bPlay is false. Both
    /// paths go through a fade so that FadeFinished does the actual start or end. It returns false
    /// if there are no clips or a fade is still running.
    /// </summary>
    public bool PlayMovePath(bool bPlay)
    {
        bool bRet = false;

        if (m_PathClips.Count > 0 && !m_isWaitFade)
        {
            if (bPlay)
            {
                m_currentClipIdx = 0;

                // 播放讲解声音，添加单独一段路迳
                if (m_voicePlay != null && m_voicePlay.GetVoiceCount() == m_PathClips.Count + 1)
                {
                    // 自定义路迳终点位置，向右/左偏移3米
                    PathClip clip = (PathClip)m_PathClips[0];
                    Vector3 toPos = Vector3.zero, fromPos = Vector3.zero;
                    float lookAtY = 0;
                    // Splits the first clip's MOVE steps by duration. A long step gives the
                    // approach point fromPos, and the short snap step gives toPos, which is the
                    // start. The last ROTATE step gives the heading.
                    foreach (PathPart part in clip.parts)
                    {
                        if (part.type == PathAniType.MOVE)
                        {
                            if (part.duration > 1.0f)
                            {
                                fromPos = part.to;
                            }
                            else
                            {
                                toPos = part.to;
                            }
                        }
                        else if (part.type == PathAniType.ROTATE)
                        {
                            lookAtY = part.to.y;
                        }
                    }

                    // Example: toPos (10,0,5) with fromPos.z 20 > 5 gives leftPos (7,2.5,5) and
                    // rightPos (13,2.5,5). A smaller fromPos.z swaps the two offsets.
                    toPos.y = 2.5f;
                    Vector3 leftPos = toPos;
                    Vector3 rightPos = toPos;

                    if (fromPos.z > toPos.z)
                    {
                        leftPos.x -= 3f;
                        rightPos.x += 3f;
                    }
                    else
                    {
                        leftPos.x += 3f;
                        rightPos.x -= 3f;
                    }
                    // Adds a 15-second sideways pan with a ±10° head sweep as clip 0, voice key 1,
                    // so it plays before the loaded clips.
                    AddPathClip(PathClipType.MoveLineRotate, leftPos, rightPos, lookAtY, 15f, true, 1, true);
                }
            }
            else
            {
                // Setting the index past the end makes the coming FadeFinished find no clip, so it
                // raises OnPlayEnd.
                tweenSeq.Kill();
                m_currentClipIdx = m_PathClips.Count;
            }

            if (m_CameraFade)
            {
                m_CameraFade.FadeOut(1.0f);
                m_isWaitFade = true;
            }
            else
            {
                // Without a fade object the flag is still set because FadeFinished does nothing
                // unless it is set. The call then runs the next step at once.
                m_isWaitFade = true;
                FadeFinished();
            }

            bRet = true;
        }

        return bRet;
    }

    /// <summary>
    /// Called when a clip's sequence completes. It advances to the next clip and fades before
    /// playing it.
    /// </summary>
    void PathClipFinished()
    {
        m_currentClipIdx++;
        if (m_CameraFade)
        {
            m_CameraFade.FadeOut(1.0f);
            m_isWaitFade = true;
        }
        else
        {
            m_isWaitFade = true;
            FadeFinished();
        }
    }

    /// <summary>
    /// Runs after each fade-out, or directly when there is no fade object. It marks the start of
    /// play, starts the voice for the current clip, plays the clip or ends the tour, and then fades
    /// back in.
    /// </summary>
    void FadeFinished()
    {
        // OnCompleteFade -- paly next
        if (m_isWaitFade)
        {
            m_isWaitFade = false;

            // Index 0 is seen only after PlayMovePath(true), so OnPlayBegin fires once per play.
            if (m_currentClipIdx == 0)
            {
                m_isPlaying = true;
                if (OnPlayBegin != null)
                {
                    OnPlayBegin.Invoke();
                }
            }

            if (m_voicePlay != null && m_voicePlay.GetVoiceCount() > 0 &&
                m_currentClipIdx >= 0 && m_currentClipIdx < m_PathClips.Count)
            {
                PathClip clip = (PathClip)m_PathClips[m_currentClipIdx];
                VoiceInfo.VoiceItem item = m_voicePlay.GetVoiceItem(clip.voiceType);
                if (item != null && !string.IsNullOrEmpty(item.voiceUrl))
                {
                    foreach (PathPart part in clip.parts)
                    {
                        // Only long steps are stretched to fit the voice. The short 0.01 s snaps
                        // and any step of 2 s or less stay as they are. The new duration is
                        // written back into the part, so it is kept for later plays.
                        if (part.duration > 2.0f)
                        {
                            // Dividing here by the speed cancels the later multiplication, so the
                            // voice portion keeps its real length. Example: 8000 ms at speed 2
                            // gives 2 + 4 = 6, and PlayPathClip then uses 6 × 2 = 12 s, which is 4
                            // s plus the full 8 s of voice.
                            part.duration = 2.0f + item.duration / 1000f / m_PlaySpeed;
                        }
                    }
                    StartCoroutine(m_voicePlay.PlayVoice(item.voiceUrl));
                }
            }

            // PlayPathClip returns false once the index is outside the list, and that is how the
            // end of the tour is detected.
            if (!PlayPathClip())
            {
                m_isPlaying = false;
                if (OnPlayEnd != null)
                {
                    OnPlayEnd.Invoke();
                }
            }
            if (m_CameraFade)
            {
                m_CameraFade.FadeIn(1.0f);
            }
        }
    }

    /// <summary>
    /// Builds and starts the DOTween sequence for the current clip. It returns false, with no
    /// tween, when the index is out of range.
    /// </summary>
    private bool PlayPathClip()
    {
        bool bRet = false;
        if (m_currentClipIdx >= 0 && m_currentClipIdx < m_PathClips.Count)
        {
            PathClip pathData = (PathClip)m_PathClips[m_currentClipIdx];

            tweenSeq = DOTween.Sequence();
            foreach (PathPart part in pathData.parts)
            {
                // The speed multiplies the duration, as the field comment says. An atTime offset
                // is not scaled.
                float duration = part.duration * m_PlaySpeed;
                if (part.type == PathAniType.MOVE)
                {
                    if (part.atTime > 0)
                    {
                        tweenSeq.Insert(part.atTime, m_MoveObject.DOLocalMove(part.to, duration)).SetEase(Ease.Linear);
                    }
                    else
                    {
                        tweenSeq.Append(m_MoveObject.DOLocalMove(part.to, duration)).SetEase(Ease.Linear);
                    }
                }
                else if (part.type == PathAniType.ROTATE)
                {
                    if (part.atTime > 0)
                    {
                        tweenSeq.Insert(part.atTime, m_MoveObject.DOLocalRotate(part.to, duration)).SetEase(Ease.Linear);
                    }
                    else
                    {
                        tweenSeq.Append(m_MoveObject.DOLocalRotate(part.to, duration)).SetEase(Ease.Linear);
                    }
                }
                else if (part.type == PathAniType.LOOKAT)
                {
                    if (part.atTime > 0)
                    {
                        tweenSeq.Insert(part.atTime, m_MoveObject.DOLookAt(part.to, duration)).SetEase(Ease.Linear);
                    }
                    else
                    {
                        tweenSeq.Append(m_MoveObject.DOLookAt(part.to, duration)).SetEase(Ease.Linear);
                    }
                }
                else if (part.type == PathAniType.PATH)
                {
                    // PATH steps follow a Catmull-Rom curve through the waypoints.
                    // SetOptions(false) leaves the path open, and SetLookAt keeps the object
                    // facing "to" along the way.
                    if (part.bLookat)
                    {
                        if (part.atTime > 0)
                        {
                            tweenSeq.Insert(part.atTime, m_MoveObject.DOPath(part.points, duration, PathType.CatmullRom).SetOptions(false).SetLookAt(part.to));
                        }
                        else
                        {
                            tweenSeq.Append(m_MoveObject.DOPath(part.points, duration, PathType.CatmullRom).SetOptions(false).SetLookAt(part.to));
                        }
                    }
                    else
                    {
                        if (part.atTime > 0)
                        {
                            tweenSeq.Insert(part.atTime, m_MoveObject.DOPath(part.points, duration, PathType.CatmullRom).SetOptions(false));
                        }
                        else
                        {
                            tweenSeq.Append(m_MoveObject.DOPath(part.points, duration, PathType.CatmullRom).SetOptions(false));
                        }
                    }
                }
            }
            // This completion callback continues the tour. A killed sequence does not reach it,
            // which is why stopping also moves the index.
            tweenSeq.OnComplete(PathClipFinished);

            bRet = true;
        }

        return bRet;
    }
    
    void LoadPathFromXml(TextAsset pathAsset, string fileName, string alterName)
    {
        Debug.Log("-- to load move path xml: " + fileName + " or " + alterName);

        TextAsset docStream = pathAsset;
        // Resources are looked up under a MovePath folder. fileName is tried first and alterName
        // only if that fails. The warning reports the last path tried.
        string docPath = "MovePath/" + fileName;
        if (docStream == null && fileName != null && fileName.Length > 0)
        {
            docStream = (TextAsset)Resources.Load(docPath, typeof(TextAsset));
        }
        if (docStream == null && alterName != null && alterName.Length > 0)
        {
            docPath = "MovePath/" + alterName;
            docStream = (TextAsset)Resources.Load(docPath, typeof(TextAsset));
        }
        if (docStream != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(docStream.text);
            int voiceValue = 1;
 
            // Expects a root element "movepath" whose "clip" children hold move, rotate, lookat or
            // path elements with x, y and z attributes, a "d" duration and an optional "t" start
            // time.
            XmlNodeList nodes = doc.SelectSingleNode("movepath").ChildNodes;   //选择根节点movepath

            foreach (XmlElement xe in nodes)//遍历根节点
            {
                if (xe.Name == "clip")
                {
                    PathClip clipData = new PathClip();

                    // The counter starts at 1 and is incremented before use, so the first clip
                    // gets voice key 2.
                    voiceValue += 1;
                    clipData.voiceType = voiceValue;
                    foreach (XmlElement xe1 in xe.ChildNodes)//遍历子节点clip
                    {
                        PathPart partData = new PathPart();
                        if (xe1.Name == "move" || xe1.Name == "rotate" || xe1.Name == "lookat")// item子节点
                        {
                            if (xe1.Name == "move")
                            {
                                partData.type = PathAniType.MOVE;
                            }
                            else if (xe1.Name == "rotate")
                            {
                                partData.type = PathAniType.ROTATE;
                            }
                            else if (xe1.Name == "lookat")
                            {
                                partData.type = PathAniType.LOOKAT;
                            }
                            partData.to.x = float.Parse(xe1.GetAttribute("x"), CultureInfo.InvariantCulture);
                            partData.to.y = float.Parse(xe1.GetAttribute("y"), CultureInfo.InvariantCulture);
                            partData.to.z = float.Parse(xe1.GetAttribute("z"), CultureInfo.InvariantCulture);
                        }
                        else if (xe1.Name == "path")
                        {
                            partData.type = PathAniType.PATH;
                            if (xe1.HasAttribute("x"))
                            {
                                partData.to.x = float.Parse(xe1.GetAttribute("x"), CultureInfo.InvariantCulture);
                                partData.to.y = float.Parse(xe1.GetAttribute("y"), CultureInfo.InvariantCulture);
                                partData.to.z = float.Parse(xe1.GetAttribute("z"), CultureInfo.InvariantCulture);
                                partData.bLookat = true;
                            }
                            else
                            {
                                partData.bLookat = false;
                            }

                            // The array is sized by the number of child nodes. Only "point"
                            // elements fill slots, in order, and any slots left over stay at
                            // Vector3.zero.
                            if (xe1.ChildNodes.Count > 1)
                            {
                                partData.points = new Vector3[xe1.ChildNodes.Count];
                                int pointId = 0;
                                foreach (XmlElement xe2 in xe1)      // item的孙子节点
                                {
                                    if (xe2.Name == "point")
                                    {
                                        partData.points[pointId].x = float.Parse(xe2.GetAttribute("x"), CultureInfo.InvariantCulture);
                                        partData.points[pointId].y = float.Parse(xe2.GetAttribute("y"), CultureInfo.InvariantCulture);
                                        partData.points[pointId].z = float.Parse(xe2.GetAttribute("z"), CultureInfo.InvariantCulture);
                                        pointId++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("warning -- invalid type: " + xe1.Name);
                        }

                        // The duration is read for every child, including unknown ones. Those are
                        // still added as IDLE parts that play nothing.
                        partData.duration = float.Parse(xe1.GetAttribute("d"), CultureInfo.InvariantCulture);
                        if (xe1.HasAttribute("t"))
                        {
                            partData.atTime = float.Parse(xe1.GetAttribute("t"), CultureInfo.InvariantCulture);
                        }

                        clipData.parts.Add(partData);
                    }

                    // Empty clips are dropped. Insert(1) needs at least one clip and Insert(4) is
                    // used only once four exist, so both indices are within range.
                    if (clipData.parts.Count > 0)
                    {
                        if (m_RandomPlay && m_PathClips.Count > 0 && Random.Range(0, 3) == 0)
                        {
                            if (m_PathClips.Count < 4)
                                m_PathClips.Insert(1, clipData);
                            else
                                m_PathClips.Insert(4, clipData);
                        }
                        else
                        {
                            m_PathClips.Add(clipData);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("warning -- can't find xml file: " + docPath);
        }
    }

    // 动态生成路迳
    public void AddPathClip(PathClipType type,
        Vector3 startPos, Vector3 endPos, float rotateYAngle, 
        float duration, bool bLineReverse, int voiceValue = 0, bool insertFirst = false)
    {
        {
            PathClip clipData = new PathClip();
            clipData.voiceType = voiceValue;
            // 规格化角度，确保不大于360度且为正数
            rotateYAngle = rotateYAngle < 0 ? rotateYAngle + 360 : rotateYAngle > 360 ? rotateYAngle - 360 : rotateYAngle;
            Vector3 angle = new Vector3(0, rotateYAngle, 0);

            if (type == PathClipType.MoveLine)
            {
                // 到达起始位置
                PathPart partDataA = new PathPart();
                partDataA.type = PathAniType.MOVE;
                partDataA.to = startPos;
                partDataA.duration = 0.01f;
                clipData.parts.Add(partDataA);

                // 转向到中心位置
                PathPart partDataB = new PathPart();
                partDataB.type = PathAniType.ROTATE;
                partDataB.to = angle;
                partDataB.duration = 0.01f;
                clipData.parts.Add(partDataB);

                // 行走到终点位置
                PathPart partDataC = new PathPart();
                partDataC.type = PathAniType.MOVE;
                partDataC.to = endPos;
                partDataC.duration = duration;
                clipData.parts.Add(partDataC);

            }
            else if (type == PathClipType.MoveLineRotate)
            {
                // 摇头，到达起始位置再到终点位置过程中，有摇头动态
                Vector3 angleNo1 = angle, angleNo2 = angle;
                // The object snaps to the first angle, then sweeps 20° to the second while it
                // walks, starting at +10° and ending at -10° when reversed.
                if (bLineReverse)
                {
                    angleNo1.y += 10;
                    angleNo2.y -= 10;
                }
                else
                {
                    angleNo1.y -= 10;
                    angleNo2.y += 10;
                }
                PathPart partDataA = new PathPart();
                partDataA.type = PathAniType.MOVE;
                partDataA.to = startPos;
                partDataA.duration = 0.01f;
                clipData.parts.Add(partDataA);

                PathPart partDataB = new PathPart();
                partDataB.type = PathAniType.ROTATE;
                partDataB.to = angleNo1;
                partDataB.duration = 0.01f;
                clipData.parts.Add(partDataB);

                PathPart partDataC = new PathPart();
                partDataC.type = PathAniType.MOVE;
                partDataC.to = endPos;
                partDataC.duration = duration;
                // Both long steps are inserted at 0.1 s, after the two 0.01 s snaps, so the walk
                // and the head sweep run together.
                partDataC.atTime = 0.1f;
                clipData.parts.Add(partDataC);

                PathPart partDataD = new PathPart();
                partDataD.type = PathAniType.ROTATE;
                partDataD.to = angleNo2;
                partDataD.duration = duration;
                partDataD.atTime = 0.1f;
                clipData.parts.Add(partDataD);
            }
            else if (type == PathClipType.MoveCircle)
            {
                // 到达起始位置
                PathPart partDataA = new PathPart();
                partDataA.type = PathAniType.MOVE;
                partDataA.to = startPos;
                partDataA.duration = 0.01f;
                clipData.parts.Add(partDataA);

                // 路迳，转向到终点
                PathPart partDataC = new PathPart();
                partDataC.type = PathAniType.PATH;
                partDataC.to = endPos;   
                partDataC.duration = duration;
                partDataC.bLookat = true;

                // 半圆形路迳
                float dist = Vector3.Distance(startPos, endPos);
                partDataC.points = new Vector3[4];
                partDataC.points[0] = startPos;
                if (endPos.z > startPos.z)
                {
                    partDataC.points[1] = endPos + new Vector3(0.7f * dist, 0, -0.7f * dist);
                    partDataC.points[2] = endPos + new Vector3(1.0f * dist, 0, 0f);
                    partDataC.points[3] = endPos + new Vector3(0.7f * dist, 0, 0.7f * dist);
                }
                else
                {
                    partDataC.points[1] = endPos + new Vector3(-0.7f * dist, 0, 0.7f * dist);
                    partDataC.points[2] = endPos + new Vector3(-1.0f * dist, 0, 0f);
                    partDataC.points[3] = endPos + new Vector3(-0.7f * dist, 0, -0.7f * dist);
                }
                clipData.parts.Add(partDataC);
            }

            if (clipData.parts.Count > 0)
            {
                // insertFirst places the clip ahead of everything. Otherwise the same random
                // placement as the XML loader applies.
                if (insertFirst)
                {
                    m_PathClips.Insert(0, clipData);
                }
                else if (m_RandomPlay && m_PathClips.Count > 0 && Random.Range(0, 3) == 0)
                {
                    if (m_PathClips.Count < 4)
                        m_PathClips.Insert(1, clipData);
                    else
                        m_PathClips.Insert(4, clipData);
                }
                else
                {
                    m_PathClips.Add(clipData);
                }
            }
        }
    }

    /// <summary>
    /// Replaces any earlier voice player and starts its audio setup as a coroutine on this
    /// component. Voice playback is used only once this has been called.
    /// </summary>
    public void InitVoicePlay(string cname = "", string cid="")
    {
        m_voicePlay = new VoiceInfo();
        StartCoroutine(m_voicePlay.InitAudioSource(cname, cid));
    }
}
