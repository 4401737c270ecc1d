/*
 * Records undo/redo history for transform edits on things in the scene. A caller brackets a drag
 * with StartAction, which snapshots each non-null thing's local position, rotation and scale, and
 * EndAction, which snapshots the same transforms again into redoAction. EndAction pushes the pair
 * only if a value changed, and any pushed action empties the redo stack. Undo reapplies the before
 * snapshot and Redo the after snapshot, moving the action between the two stacks. Only the
 * component that matches the action type is written back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 撤销管理：移动、缩放、旋转前记录选中物件的变换，结束后记录变换后的值
/// </summary>
public class UndoManager
{
    public enum ActionType
    {
        Move,
        Scale,
        Rotate
    }

    /// <summary>
    /// 一次操作：物件和它们操作前、操作后的值
    /// </summary>
    private class UndoAction
    {
        public ActionType type;
        public List<Transform> transList = new List<Transform>();
        public List<Vector3> positionList = new List<Vector3>();
        public List<Quaternion> rotationList = new List<Quaternion>();
        public List<Vector3> scaleList = new List<Vector3>();
        /// <summary>
        /// Snapshot taken at EndAction; Redo applies it, while Undo applies the action's own lists.
        /// </summary>
        public UndoAction redoAction;
    }

    /// <summary>
    /// Created on first access to Instance and kept for the process, so the history is shared by
    /// all callers.
    /// </summary>
    private static UndoManager m_Instance;

    public static UndoManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new UndoManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Pending before-snapshot between StartAction and EndAction; a second StartAction without an
    /// EndAction replaces it.
    /// </summary>
    private UndoAction m_CurrAction;
    private List<UndoAction> m_UndoList = new List<UndoAction>();
    private List<UndoAction> m_RedoList = new List<UndoAction>();

    /// <summary>
    /// 操作开始前记录物件的原有值
    /// </summary>
    public void StartAction(List<ThingObject> thingList, ActionType type)
    {
        m_CurrAction = Record(thingList, type);
    }

    /// <summary>
    /// 操作结束：值有变化才记入撤销列表
    /// </summary>
    public void EndAction()
    {
        if (m_CurrAction == null)
        {
            return;
        }

        // Cleared before any further work so a repeated EndAction returns at the null check and
        // cannot push the same action twice.
        UndoAction action = m_CurrAction;
        m_CurrAction = null;

        List<ThingObject> thingList = new List<ThingObject>();
        // Transforms destroyed during the drag compare equal to null in Unity and are skipped; a
        // missing ThingObject gives null, which Record also skips.
        for (int i = 0; i < action.transList.Count; i++)
        {
            if (action.transList[i] != null)
            {
                thingList.Add(action.transList[i].GetComponent<ThingObject>());
            }
        }
        action.redoAction = Record(thingList, action.type);

        // A click with no drag gives identical values, so nothing is pushed and the redo stack is
        // kept.
        if (!IsChanged(action, action.redoAction))
        {
            return;
        }

        m_UndoList.Add(action);
        m_RedoList.Clear();
    }

    /// <summary>
    /// 撤销：没有可撤销的操作返回false
    /// </summary>
    public bool Undo()
    {
        if (m_UndoList.Count == 0)
        {
            return false;
        }

        // The last element is the most recent action, so the stacks behave as LIFO.
        UndoAction action = m_UndoList[m_UndoList.Count - 1];
        m_UndoList.RemoveAt(m_UndoList.Count - 1);
        Apply(action);
        m_RedoList.Add(action);
        return true;
    }

    /// <summary>
    /// 恢复：没有可恢复的操作返回false
    /// </summary>
    public bool Redo()
    {
        if (m_RedoList.Count == 0)
        {
            return false;
        }

        UndoAction action = m_RedoList[m_RedoList.Count - 1];
        m_RedoList.RemoveAt(m_RedoList.Count - 1);
        // Redo reapplies the after-values that EndAction recorded.
        Apply(action.redoAction);
        m_UndoList.Add(action);
        return true;
    }

    private UndoAction Record(List<ThingObject> thingList, ActionType type)
    {
        UndoAction action = new UndoAction();
        action.type = type;
        for (int i = 0; i < thingList.Count; i++)
        {
            if (thingList[i] == null)
            {
                continue;
            }
            Transform trans = thingList[i].transform;
            action.transList.Add(trans);
            action.positionList.Add(trans.localPosition);
            action.rotationList.Add(trans.localRotation);
            action.scaleList.Add(trans.localScale);
        }
        return action;
    }

    private bool IsChanged(UndoAction before, UndoAction after)
    {
        // Entries are matched by transform with IndexOf because the after-snapshot can be shorter
        // when things were destroyed in between.
        for (int i = 0; i < after.transList.Count; i++)
        {
            int index = before.transList.IndexOf(after.transList[i]);
            if (index < 0)
            {
                continue;
            }
            // Unity's != on Vector3 and Quaternion tolerates tiny differences, so float noise
            // alone does not count as a change.
            if (before.positionList[index] != after.positionList[i] || before.rotationList[index] != after.rotationList[i]
                || before.scaleList[index] != after.scaleList[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 按操作类型还原值，已删除的物件跳过
    /// </summary>
    private void Apply(UndoAction action)
    {
        for (int i = 0; i < action.transList.Count; i++)
        {
            Transform trans = action.transList[i];
            if (trans == null)
            {
                continue;
            }
            // Only the component of the action's type is restored. Undoing a Move, for example,
            // leaves rotation and scale as they are now.
            switch (action.type)
            {
                case ActionType.Move:
                    trans.localPosition = action.positionList[i];
                    break;
                case ActionType.Scale:
                    trans.localScale = action.scaleList[i];
                    break;
                case ActionType.Rotate:
                    trans.localRotation = action.rotationList[i];
                    break;
            }
        }
    }
}
