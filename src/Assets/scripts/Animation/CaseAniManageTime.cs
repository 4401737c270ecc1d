/*
 * Builds and plays one DOTween sequence that reveals the stage area and then each table, category
 * by category, with staggered start times. CaseAniManageTime walks the areas from GrowThingManager
 * and sorts each category's items by Layer. For every object it adds a fresh FadeAnimate or
 * TransformAnimate component and an AnimateClass describing its tween. ManageAnimate is a shared
 * singleton holding the sequence, and each component's tween is inserted there at its computed
 * start time. A K press hides everything, strips old animation components, rebuilds the timing and
 * replays, but only while the sequence is not playing.
 */
using AnimatSpace;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AnimatSpace {
    /// <summary>
    /// 华丽出场动画基础类
    /// </summary>
    public class HallAniThing {
        public HallAniType hallAniType;
        public float width;
        public float height;
        public Vector3 pos;
        public Vector3 scale;
        public GameObject baseObj;
    }
}

/// <summary>
/// 执行动画管理类
/// </summary>
public class ManageAnimate {
    private static ManageAnimate m_instance;

    /// <summary>
    /// Null until Clear first runs, and Clear replaces it with a new empty sequence each time, so
    /// the other members assume Clear has been called.
    /// </summary>
    private Sequence m_sequence;

    /// <summary>
    /// Created on first access, so every caller shares the same sequence.
    /// </summary>
    public static ManageAnimate Instance {
        get {
            if (m_instance == null) {
                m_instance = new ManageAnimate();
            }
            return m_instance;
        }
    }

    //清除对象集合
    public void Clear() {
        // Kill with complete set to true first drives the old sequence to its end state and then
        // releases it, so objects sit at their final tweened values before the new sequence is
        // built.
        TweenExtensions.Kill(m_sequence, true);
        m_sequence = DOTween.Sequence();
    }

    //执行动画
    public void Play() {
        // Restart rewinds to time zero, so a sequence that already finished runs again from its
        // first tween.
        m_sequence.Restart();
        m_sequence.Play();
    }

    public float Duration() {
        // Passing true counts loops, giving the full length of the sequence rather than one cycle.
        return m_sequence.Duration(true);
    }

    public float Elapsed() {
        return m_sequence.Elapsed(true);
    }

    //动画完成回调
    public void OnComplate(TweenCallback callback) {
        // The callback is attached to the current sequence only, and Clear replaces that sequence,
        // so a callback has to be registered after InitAnimatTime or it is dropped with the old
        // one.
        m_sequence.onComplete += callback;
    }

    public bool IsPlaying() {
        return m_sequence.IsPlaying();
    }

    //添加动画
    public void AddTweener(BaseAnimate baseAnimat, AnimateClass excuteType) {
        // The component builds its tween and stores it under this AnimateClass, which is the key
        // read back below.
        baseAnimat.AddTweener(excuteType);
        for (int i = 0; i < baseAnimat.m_animatList.Count; i++) {
            var tweener = baseAnimat.m_animatList[excuteType];
            float changeTime = excuteType.StartTime;
            // Insert places the tween at an absolute time, so tweens with overlapping start times
            // run in parallel.
            m_sequence.Insert(changeTime, tweener);
        }
    }
}

/// <summary>
/// 案例华丽出场动画时间管理类
/// </summary>
public class CaseAniManageTime : MonoBehaviour {
    /// <summary>
    /// Reset on every rebuild; the stage always starts at time zero.
    /// </summary>
    private float totalTime = 0;

    /// <summary>
    /// Base length in seconds. The stage and the GetTableList(false) tables use it whole, the
    /// GetTableList(true) tables use half of it, and each table after the first starts 0.2 of it
    /// after the previous one.
    /// </summary>
    public float durationTime = 0.5f;

    /// <summary>
    /// Eases applied to every stage tween and to every table tween, respectively.
    /// </summary>
    public Ease stageEase = Ease.Flash;
    public Ease tableEase = Ease.Flash;

    /// <summary>
    /// When true, the objects inside a multi-object table Base entry start on a fixed spread
    /// instead of at random offsets; only table Base lists receive it.
    /// </summary>
    public bool isFixed = true;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Pressing K replays the whole entrance; the key is ignored while the sequence is still
        // running.
        if (Input.GetKeyDown(KeyCode.K)) {
            if (!IsPlaying()) {
                // Hiding runs first. It destroys the components left by the previous run, so
                // AddComponent does not stack another set, and it deactivates every object, so
                // only the objects InitAnimatTime schedules reappear.
                AllThingHide();
                InitAnimatTime();
                ManageAnimate.Instance.Play();
            }
        }
    }

    public bool IsPlaying() {
        var isPlaying = ManageAnimate.Instance.IsPlaying();
        return isPlaying;
    }

    /// <summary>
    /// 初始化舞台东西动画节点时间
    /// </summary>
    public void InitAnimatTime() {
        //清除序列信息
        ManageAnimate.Instance.Clear();
        totalTime = 0;
        // The stage is laid out from time zero. Asking for the Prop time returns the end of its
        // last category, so the tables begin once the stage has finished.
        var stageTime = InitStageAnimate(totalTime, durationTime, GrowThingType.Prop);
        float totalTableTime2 = 0;

        // The two table lists share one running clock, totalTableTime2, so the second list
        // continues after the first.
        var tableList = GrowThingManager.Instance.GetTableList(true);
        if (tableList != null && tableList.Count > 0) {
            for (int i = 0; i < tableList.Count; i++) {
                if (i == 0) {
                    totalTableTime2 = stageTime;
                    // With GrowThingType.None, InitTalbeAnimate returns the start time it was
                    // given, not its end, so tables overlap. With durationTime 0.5 and stageTime
                    // 3, the tables start at 3, 3.1, 3.2 and so on, each lasting until its own
                    // categories finish.
                    totalTableTime2 = InitTalbeAnimate(tableList[i], totalTableTime2, durationTime * 0.5f, GrowThingType.None);
                }
                else {
                    totalTableTime2 = totalTableTime2 + durationTime * 0.2f;
                    totalTableTime2 = InitTalbeAnimate(tableList[i], totalTableTime2, durationTime * 0.5f, GrowThingType.None);
                }
            }
        }

        var chairTableList = GrowThingManager.Instance.GetTableList(false);
        if (chairTableList != null && chairTableList.Count > 0) {
            for (int i = 0; i < chairTableList.Count; i++) {
                // The GetTableList(false) tables continue the same clock, each starting 0.2 ×
                // durationTime after the previous table's start, including the first one.
                totalTableTime2 = totalTableTime2 + durationTime * 0.2f;
                totalTableTime2 = InitTalbeAnimate(chairTableList[i], totalTableTime2, durationTime, GrowThingType.None);
            }
        }
    }

    /// <summary>
    /// 执行动画
    /// </summary>
    public void OnAniPlay() {
        ManageAnimate.Instance.Play();
    }

    /// <summary>
    /// 动画完成回调
    /// </summary>
    /// <param name="action"></param>
    public void OnComplate(Action action) {
        // Wraps the Action as a DOTween callback bound to whichever sequence exists at call time.
        TweenCallback tweenCallback = new TweenCallback(action);
        ManageAnimate.Instance.OnComplate(tweenCallback);
    }

    //设置桌子数据
    private float InitTalbeAnimate(GrowThingArea mainTableArea, float startTime, float duration, GrowThingType thingType) {
        // A missing table contributes no time, so the clock comes back unchanged.
        if (mainTableArea == null) {
            return startTime;
        }
        float baseTicketTime = 0;
        float trussTime = 0;
        float plateTime = 0;
        float deskTime = 0;
        float propTime = 0;
        float smallTime = 0;

        // Keeps the table's starting time, because startTime itself is advanced by each
        // SetListAnimate call below.
        float retTime = startTime;

        // Categories run in the order Base, Truss, Plate, Desk, Prop, SmallProp. Each one starts
        // where the previous one's clock ended, because startTime is passed by ref.
        var thingListBase = mainTableArea.GetGrowThingList(GrowThingType.Base);
        if (thingListBase != null && thingListBase.Count > 0) {
            // Sorting by Layer is what lets SetListAnimate's timing work, since it only compares
            // each item with the layer seen before it.
            SortThing(thingListBase);
        }

        float sameOffTime = 0;
        // Only the table Base list honours isFixed. A MoveDown item starts 5 units above its place
        // and a MoveUp item starts 5 below, then each slides back.
        SetListAnimate(thingListBase, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, tableEase, isFixed);
        baseTicketTime = startTime;

        var thingListTruss = mainTableArea.GetGrowThingList(GrowThingType.Truss);
        if (thingListTruss != null && thingListTruss.Count > 0) {
            SortThing(thingListTruss);
        }
        SetListAnimate(thingListTruss, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, tableEase);
        trussTime = startTime;

        var thingListPlate = mainTableArea.GetGrowThingList(GrowThingType.Plate);
        if (thingListPlate != null && thingListPlate.Count > 0) {
            SortThing(thingListPlate);
        }
        SetListAnimate(thingListPlate, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, tableEase);
        plateTime = startTime;

        var thingListDesk = mainTableArea.GetGrowThingList(GrowThingType.Desk);
        if (thingListDesk != null && thingListDesk.Count > 0) {
            SortThing(thingListDesk);
        }
        SetListAnimate(thingListDesk, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, tableEase);
        deskTime = startTime;

        var thingListProp = mainTableArea.GetGrowThingList(GrowThingType.Prop);
        if (thingListProp != null && thingListProp.Count > 0) {
            SortThing(thingListProp);
        }
        // Props and small props rise from only 1 unit below instead of 5.
        SetListAnimate(thingListProp, new Vector3(0, 5, 0), new Vector3(0, -1, 0), duration, ref startTime, ref sameOffTime, tableEase);
        propTime = startTime;

        var thingListSmallProp = mainTableArea.GetGrowThingList(GrowThingType.SmallProp);
        if (thingListSmallProp != null && thingListSmallProp.Count > 0) {
            SortThing(thingListSmallProp);
        }
        SetListAnimate(thingListSmallProp, new Vector3(0, 5, 0), new Vector3(0, -1, 0), duration, ref startTime, ref sameOffTime, tableEase);
        smallTime = startTime;

        // Picks which category's end time to report; the callers in this class pass None for
        // tables and Prop for the stage.
        switch (thingType) {
            case GrowThingType.Base:
                return baseTicketTime;
            case GrowThingType.Truss:
                return trussTime;
            case GrowThingType.Plate:
                return plateTime;
            case GrowThingType.Desk:
                return deskTime;
            case GrowThingType.Prop:
                return propTime;
            case GrowThingType.SmallProp:
                return smallTime;
            default:
                // Any other type, None included, returns the time the table started.
                return retTime;
        }
    }

    //设置舞台数据
    private float InitStageAnimate(float startTime, float duration, GrowThingType thingType) {
        // Without a stage area nothing is scheduled and the stage takes zero time.
        var stageArea = GrowThingManager.Instance.GetThingArea(WeddingAreaType.Stage);
        if (stageArea == null) {
            return startTime;
        }
        float baseTicketTime = 0;
        float trussTime = 0;
        float plateTime = 0;
        float deskTime = 0;
        float smallTime = 0;
        float propTime = 0;
        float retTime = startTime;


        // The steps match the table ones with three differences: SmallProp runs before Prop, a
        // MoveUp Base item rises from 1 unit below rather than 5, and stageEase is used.
        var thingListBase = stageArea.GetGrowThingList(GrowThingType.Base);
        if (thingListBase != null && thingListBase.Count > 0) {
            SortThing(thingListBase);
        }

        float sameOffTime = 0;

        SetListAnimate(thingListBase, new Vector3(0, 5, 0), new Vector3(0, -1, 0), duration, ref startTime, ref sameOffTime, stageEase);
        baseTicketTime = startTime;

        var thingListTruss = stageArea.GetGrowThingList(GrowThingType.Truss);
        if (thingListTruss != null && thingListTruss.Count > 0) {
            SortThing(thingListTruss);
        }
        SetListAnimate(thingListTruss, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, stageEase);
        trussTime = startTime;

        var thingListPlate = stageArea.GetGrowThingList(GrowThingType.Plate);
        if (thingListPlate != null && thingListPlate.Count > 0) {
            SortThing(thingListPlate);
        }
        SetListAnimate(thingListPlate, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, stageEase);
        plateTime = startTime;

        var thingListDesk = stageArea.GetGrowThingList(GrowThingType.Desk);
        if (thingListDesk != null && thingListDesk.Count > 0) {
            SortThing(thingListDesk);
        }
        SetListAnimate(thingListDesk, new Vector3(0, 5, 0), new Vector3(0, -5, 0), duration, ref startTime, ref sameOffTime, stageEase);
        deskTime = startTime;

        var thingListSamllProp = stageArea.GetGrowThingList(GrowThingType.SmallProp);
        if (thingListSamllProp != null && thingListSamllProp.Count > 0) {
            SortThing(thingListSamllProp);
        }
        SetListAnimate(thingListSamllProp, new Vector3(0, 5, 0), new Vector3(0, -1, 0), duration, ref startTime, ref sameOffTime, stageEase);
        smallTime = startTime;

        var thingListProp = stageArea.GetGrowThingList(GrowThingType.Prop);
        if (thingListProp != null && thingListProp.Count > 0) {
            SortThing(thingListProp);
        }
        SetListAnimate(thingListProp, new Vector3(0, 5, 0), new Vector3(0, -1, 0), duration, ref startTime, ref sameOffTime, stageEase);
        // Prop is the last category here, so propTime is the end of the whole stage.
        propTime = startTime;

        switch (thingType) {
            case GrowThingType.Base:
                return baseTicketTime;
            case GrowThingType.Truss:
                return trussTime;
            case GrowThingType.Plate:
                return plateTime;
            case GrowThingType.Desk:
                return deskTime;
            case GrowThingType.Prop:
                return propTime;
            case GrowThingType.SmallProp:
                return smallTime;
            default:
                return retTime;
        }
    }

    /// <summary>
    /// 设置集合动画
    /// </summary>
    /// <param name="things"></param>
    /// <param name="upPos"></param>
    /// <param name="downPos"></param>
    /// <param name="duration"></param>
    /// <param name="startTime"></param>
    /// <param name="sameOff"></param>
    /// <param name="ease"></param>
    /// <param name="isFixedTime"></param>
    private void SetListAnimate(List<GrowThing> things, Vector3 upPos, Vector3 downPos, float duration, ref float startTime, ref float sameOff, Ease ease, bool isFixedTime = false) {
        // sameOff is reset to the incoming clock, so the value passed in is ignored; it holds the
        // start time of the current layer.
        sameOff = startTime;
        // Starts at 0, so a first item on layer 0 counts as the same layer and a first item on any
        // other layer counts as a layer change.
        int preLayer = 0;
        for (int i = 0; i < things.Count; i++) {
            // A thing with a single object animates its BaseObject; a thing with several animates
            // each entry of ObjectList.
            if (things[i].ObjectList.Count == 1) {
                // MoveDown gets the upward offset so it starts above and falls into place, and
                // MoveUp gets the downward one. Zoom uses the zero vector as its start scale; the
                // other types ignore it.
                if (things[i].AnimateType == GrowAniType.MoveDown) {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, upPos, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.MoveUp) {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, downPos, duration, startTime, ease);
                }
                else if (things[i].AnimateType == GrowAniType.Zoom) {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, new Vector3(0, 0, 0), duration, startTime, ease);
                }
                else {
                    SetAnimateByType(things[i].AnimateType, things[i].BaseObject, new Vector3(0, 0, 0), duration, startTime, ease);
                }
                // The clock for the next item is set only after this one is scheduled. Example
                // with duration 0.5 and clock 0: a first item on layer 1 starts at 0 and moves the
                // layer start to 0.25. The next layer 1 item starts at 0.25, and the one after it
                // at 0.25 plus a random 0 to 0.25. If that one is on layer 2, it still starts at
                // the random time but moves the layer start to 0.5.
                if (things[i].Layer != preLayer) {
                    startTime = sameOff;
                    preLayer = things[i].Layer;
                    startTime = startTime + duration * 0.5f;
                    sameOff = startTime;
                }
                else {
                    startTime = sameOff;
                    var ran = UnityEngine.Random.Range(0, duration * 0.5f);
                    startTime = startTime + ran;
                }

            }
            else {
                // The group's root is shown so that its children can appear as each is animated.
                things[i].BaseObject.SetActive(true);
                for (int j = 0; j < things[i].ObjectList.Count; j++) {
                    var tran = things[i].ObjectList[j].transform;
                    // Drawn for every object but used only when a layer change is detected.
                    var ran = UnityEngine.Random.Range(0, duration);
                    if (things[i].AnimateType == GrowAniType.MoveDown) {
                        SetAnimateByType(things[i].AnimateType, tran.gameObject, upPos, duration, startTime, ease);
                    }
                    else if (things[i].AnimateType == GrowAniType.MoveUp) {
                        SetAnimateByType(things[i].AnimateType, tran.gameObject, downPos, duration, startTime, ease);
                    }
                    else if (things[i].AnimateType == GrowAniType.Zoom) {
                        SetAnimateByType(things[i].AnimateType, tran.gameObject, new Vector3(0, 0, 0), duration, startTime, ease);
                    }
                    else {
                        SetAnimateByType(things[i].AnimateType, tran.gameObject, new Vector3(0, 0, 0), duration, startTime, ease);
                    }

                    // Every object of one thing shares its Layer, so only the first object can
                    // register a layer change; that change adds a random 0 to duration instead of
                    // half a duration.
                    if (things[i].Layer != preLayer) {
                        startTime = sameOff;
                        preLayer = things[i].Layer;
                        startTime = startTime + ran;
                        sameOff = startTime;
                    }
                    else {
                        startTime = sameOff;
                        if (!isFixedTime) {
                            startTime = startTime + UnityEngine.Random.Range(0, duration);
                        }
                        else {
                            // The object after index j starts at the layer start plus duration /
                            // count × j + 0.01. With duration 0.25 and 5 objects, objects 1 to 4
                            // start 0.01, 0.06, 0.11 and 0.16 after the layer start.
                            startTime = startTime + (duration / things[i].ObjectList.Count * j + 0.01f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置动画类型
    /// </summary>
    /// <param name="aniType"></param>
    /// <param name="thing"></param>
    /// <param name="offValue"></param>
    /// <param name="duration"></param>
    /// <param name="startTime"></param>
    /// <param name="ease"></param>
    private void SetAnimateByType(GrowAniType aniType, GameObject thing, Vector3 offValue, float duration, float startTime, Ease ease) {
        // Activated first, and its current transform is read as the tween's target before any
        // offset is applied.
        thing.SetActive(true);
        switch (aniType) {
            case GrowAniType.None:
                // None means a fade. The AnimateClass carries true, and the children are hidden
                // here until FadeAnimate's tween completes and shows them again.
                FadeAnimate fadeAnimate = thing.AddComponent<FadeAnimate>();
                AnimateClass fadeClass = new AnimateClass(AnimatExcuteType.Fade, duration, true, startTime, ease);
                ManageAnimate.Instance.AddTweener(fadeAnimate, fadeClass);
                for (int i = 0; i < thing.transform.childCount; i++) {
                    thing.transform.GetChild(i).gameObject.SetActive(false);
                }
                break;
            case GrowAniType.MoveUp:
                TransformAnimate transformAnimate = thing.AddComponent<TransformAnimate>();
                // The current position is captured as the target, then the object is pushed by
                // offValue, so the tween brings it back to where it was placed.
                AnimateClass moveUpClass = new AnimateClass(AnimatExcuteType.Move, duration, transformAnimate.transform.position, startTime, ease);
                transformAnimate.transform.position = transformAnimate.transform.position + offValue;
                transformAnimate.gameObject.SetActive(true);
                ManageAnimate.Instance.AddTweener(transformAnimate, moveUpClass);
                break;
            case GrowAniType.MoveDown:
                transformAnimate = thing.AddComponent<TransformAnimate>();
                AnimateClass moveDownClass = new AnimateClass(AnimatExcuteType.Move, duration, transformAnimate.transform.position, startTime, ease);
                transformAnimate.transform.position = transformAnimate.transform.position + offValue;
                ManageAnimate.Instance.AddTweener(transformAnimate, moveDownClass);
                break;
            case GrowAniType.Zoom:
                transformAnimate = thing.AddComponent<TransformAnimate>();
                // Captures the current local scale as the target and starts from offValue, which
                // SetListAnimate passes as zero, so the object grows from nothing.
                AnimateClass zoomClass = new AnimateClass(AnimatExcuteType.Scale, duration, transformAnimate.transform.localScale, startTime, ease);
                transformAnimate.transform.localScale = offValue;
                ManageAnimate.Instance.AddTweener(transformAnimate, zoomClass);
                break;
            case GrowAniType.ZoomY:
                transformAnimate = thing.AddComponent<TransformAnimate>();
                AnimateClass zoomyClass = new AnimateClass(AnimatExcuteType.Scale, duration, transformAnimate.transform.localScale, startTime, ease);
                // Flattens only the height, so the object stretches in y back to its original
                // scale.
                transformAnimate.transform.localScale = new Vector3(transformAnimate.transform.localScale.x, 0, transformAnimate.transform.localScale.z);
                ManageAnimate.Instance.AddTweener(transformAnimate, zoomyClass);
                break;
            // Types not listed are shown but get no tween.
            default:
                break;
        }
    }

    /// <summary>
    /// 排序案例
    /// </summary>
    /// <param name="things"></param>
    private void SortThing(List<GrowThing> things) {
        // Bubble sort by ascending Layer, done in place on the list passed in. It swaps only when
        // strictly greater, so items on equal layers keep their order; layers 2, 1, 2, 0 become 0,
        // 1, 2, 2.
        for (int i = 0; i < things.Count - 1; i++) {
            for (int j = 0; j < things.Count - 1 - i; j++) {
                if (things[j].Layer > things[j + 1].Layer) {
                    var temp = things[j + 1];
                    things[j + 1] = things[j];
                    things[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Covers the same areas that InitAnimatTime animates, so each object the next run schedules
    /// starts hidden and without old animation components.
    /// </summary>
    private void AllThingHide() {
        var stageArea = GrowThingManager.Instance.GetThingArea(WeddingAreaType.Stage);
        if (stageArea != null) {
            HideAreaThing(stageArea);
        }

        var tableList = GrowThingManager.Instance.GetTableList(true);
        if (tableList != null && tableList.Count > 0) {
            for (int i = 0; i < tableList.Count; i++) {
                HideAreaThing(tableList[i]);
            }
        }

        var chairTableList = GrowThingManager.Instance.GetTableList(false);
        if (chairTableList != null && chairTableList.Count > 0) {
            for (int i = 0; i < chairTableList.Count; i++) {
                HideAreaThing(chairTableList[i]);
            }
        }
    }

    private void HideAreaThing(GrowThingArea thingArea) {
        // For each category, every BaseAnimate on the object and its children is destroyed before
        // the object is deactivated. DestroyImmediate removes them at once, before the next run
        // adds new components in the same frame.
        var thingListBase = thingArea.GetGrowThingList(GrowThingType.Base);
        for (int i = 0; i < thingListBase.Count; i++) {
            var baseAnimats = thingListBase[i].BaseObject.GetComponentsInChildren<BaseAnimate>();
            for (int j = 0; j < baseAnimats.Length; j++) {
                GameObject.DestroyImmediate(baseAnimats[j]);
            }
            thingListBase[i].BaseObject.SetActive(false);
        }

        var thingListTruss = thingArea.GetGrowThingList(GrowThingType.Truss);
        for (int i = 0; i < thingListTruss.Count; i++) {
            var baseAnimats = thingListTruss[i].BaseObject.GetComponentsInChildren<BaseAnimate>();
            for (int j = 0; j < baseAnimats.Length; j++) {
                GameObject.DestroyImmediate(baseAnimats[j]);
            }
            thingListTruss[i].BaseObject.SetActive(false);
        }

        var thingListPlate = thingArea.GetGrowThingList(GrowThingType.Plate);
        for (int i = 0; i < thingListPlate.Count; i++) {
            var baseAnimats = thingListPlate[i].BaseObject.GetComponentsInChildren<BaseAnimate>();
            for (int j = 0; j < baseAnimats.Length; j++) {
                GameObject.DestroyImmediate(baseAnimats[j]);
            }
            thingListPlate[i].BaseObject.SetActive(false);
        }

        var thingListDesk = thingArea.GetGrowThingList(GrowThingType.Desk);
        for (int i = 0; i < thingListDesk.Count; i++) {
            var baseAnimats = thingListDesk[i].BaseObject.GetComponentsInChildren<BaseAnimate>();
            for (int j = 0; j < baseAnimats.Length; j++) {
                GameObject.DestroyImmediate(baseAnimats[j]);
            }
            thingListDesk[i].BaseObject.SetActive(false);
        }

        var thingListSmallProp = thingArea.GetGrowThingList(GrowThingType.SmallProp);
        for (int i = 0; i < thingListSmallProp.Count; i++) {
            // Small props only lose the component on BaseObject itself, and Destroy defers that
            // removal to the end of the frame.
            GameObject.Destroy(thingListSmallProp[i].BaseObject.GetComponent<BaseAnimate>());
            thingListSmallProp[i].BaseObject.SetActive(false);
        }

        var thingListProp = thingArea.GetGrowThingList(GrowThingType.Prop);
        for (int i = 0; i < thingListProp.Count; i++) {
            var baseAnimats = thingListProp[i].BaseObject.GetComponentsInChildren<BaseAnimate>();
            for (int j = 0; j < baseAnimats.Length; j++) {
                GameObject.DestroyImmediate(baseAnimats[j]);
            }
            thingListProp[i].BaseObject.SetActive(false);
        }
    }
}
