using System.Collections.Generic;
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Edit
{
    // EDIT-6's rules that the gizmo and row tests (GizmoTests, PropertyRowsTests) do not reach: undos last first, each
    // putting back only its own value; an end without a start, or an action that changed nothing, records nothing; a new
    // action leaves nothing to redo; a thing deleted after its move is skipped.
    public class UndoTests : IClassFixture<ServerFixture>
    {
        public UndoTests(ServerFixture server)
        {
            server.Begin();
        }

        // The editor as the player starts it, two things placed from the library. The undo list is one for the
        // program: what earlier tests left is undone first.
        static UndoManager Start(out ThingObject a, out ThingObject b)
        {
            EditorUi.Player();
            // Undo is called until it reports nothing left, so actions from earlier tests cannot
            // be undone into this one.
            while (UndoManager.Instance.Undo()) { }
            a = EditorUi.Place("白色宴会椅", new Vector2(800, 350));
            b = EditorUi.Place("水晶吊灯", new Vector2(1200, 350));
            // Placing from the library records nothing undoable, so the list starts empty here.
            Assert.False(UndoManager.Instance.Undo());
            return UndoManager.Instance;
        }

        [Fact]
        public void EachActionPutsBackItsOwnValueLastFirst()
        {
            ThingObject a, b;
            UndoManager undo = Start(out a, out b);
            Quaternion turn = a.transform.rotation;
            Vector3 size = a.transform.localScale;
            // Two actions on the same thing, scale then rotate, are undone last first.
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Scale);
            a.transform.localScale = size * 2;
            undo.EndAction();
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Rotate);
            a.transform.RotateAround(a.transform.position, Vector3.up, 90);
            undo.EndAction();
            a.transform.position = Vector3.zero;   // not recorded: no undo puts it back

            Assert.True(undo.Undo());
            Assert.True(Quaternion.Angle(turn, a.transform.rotation) < 0.01f);
            // The first undo restores only the rotation; the doubled scale stays.
            Assert.Equal(size * 2, a.transform.localScale);
            Assert.True(undo.Undo());
            Assert.Equal(size, a.transform.localScale);
            // The unrecorded move to zero survives both undos, since an undo sets only what its
            // own action changed.
            Assert.Equal(Vector3.zero, a.transform.position);
        }

        [Fact]
        public void NothingChangedOrANewActionLeavesNothingToRedoAndDeletedThingsAreSkipped()
        {
            ThingObject a, b;
            UndoManager undo = Start(out a, out b);
            Vector3 at = a.transform.position;
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Move);
            undo.EndAction();                       // a click on the gizmo without a drag
            // A start and an end with no change in between record nothing.
            Assert.False(undo.Undo());

            undo.StartAction(new List<ThingObject> { a, b }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.one;
            b.transform.position = Vector3.one;
            undo.EndAction();
            undo.EndAction();                       // an end without a start records nothing
            Assert.True(undo.Undo());
            // The second EndAction added no action, so one undo empties the list.
            Assert.False(undo.Undo());
            Assert.Equal(at, a.transform.position);
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.right;
            undo.EndAction();
            // A new action after an undo drops what could have been redone.
            Assert.False(undo.Redo());

            undo.StartAction(new List<ThingObject> { a, b }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.left;
            b.transform.position = Vector3.left;
            undo.EndAction();
            Object.DestroyImmediate(b.gameObject);  // deleted after the move
            // b was destroyed after its move. The undo skips it and still puts a back to
            // Vector3.right.
            Assert.True(undo.Undo());
            Assert.Equal(Vector3.right, a.transform.position);
        }
    }
}
