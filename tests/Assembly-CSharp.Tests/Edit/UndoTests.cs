using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Edit
{
    // EDIT-6: moves, scalings and rotations of the selection recorded by the gizmos and sliders, undone and redone.
    public class UndoTests
    {
        // The undo list is one for the program: what earlier tests left is undone first.
        static UndoManager Fresh(out ThingObject a, out ThingObject b)
        {
            TestHost.Init();
            a = new GameObject("a").AddComponent<ThingObject>();
            b = new GameObject("b").AddComponent<ThingObject>();
            while (UndoManager.Instance.Undo()) { }
            return UndoManager.Instance;
        }

        [Fact]
        public void UndoesAndRedoesAMoveOfTheSelection()
        {
            ThingObject a, b;
            UndoManager undo = Fresh(out a, out b);
            Assert.False(undo.Undo());

            undo.StartAction(new List<ThingObject> { a, b }, UndoManager.ActionType.Move);
            a.transform.position = new Vector3(1, 0, 0);
            b.transform.position = new Vector3(0, 0, 2);
            undo.EndAction();
            undo.EndAction();                       // an end without a start records nothing
            Assert.True(undo.Undo());
            Assert.Equal(Vector3.zero, a.transform.position);
            Assert.Equal(Vector3.zero, b.transform.position);
            Assert.False(undo.Undo());
            Assert.True(undo.Redo());
            Assert.Equal(new Vector3(0, 0, 2), b.transform.position);
            Assert.False(undo.Redo());
        }

        [Fact]
        public void EachActionPutsBackItsOwnValueLastFirst()
        {
            ThingObject a, b;
            UndoManager undo = Fresh(out a, out b);
            a.transform.position = new Vector3(5, 0, 0);
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Scale);
            a.transform.localScale = new Vector3(2, 2, 2);
            undo.EndAction();
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Rotate);
            a.transform.RotateAround(a.transform.position, Vector3.up, 90);
            undo.EndAction();
            a.transform.position = Vector3.zero;   // not recorded: no undo puts it back

            Assert.True(undo.Undo());
            Assert.Equal(Quaternion.identity, a.transform.rotation);
            Assert.Equal(new Vector3(2, 2, 2), a.transform.localScale);
            Assert.True(undo.Undo());
            Assert.Equal(Vector3.one, a.transform.localScale);
            Assert.Equal(Vector3.zero, a.transform.position);
        }

        [Fact]
        public void NothingChangedOrANewActionLeavesNothingToRedoAndDeletedThingsAreSkipped()
        {
            ThingObject a, b;
            UndoManager undo = Fresh(out a, out b);
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Move);
            undo.EndAction();                       // a click on the gizmo without a drag
            Assert.False(undo.Undo());

            undo.StartAction(new List<ThingObject> { a, b }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.one;
            b.transform.position = Vector3.one;
            undo.EndAction();
            Assert.True(undo.Undo());
            undo.StartAction(new List<ThingObject> { a }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.right;
            undo.EndAction();
            Assert.False(undo.Redo());

            undo.StartAction(new List<ThingObject> { a, b }, UndoManager.ActionType.Move);
            a.transform.position = Vector3.left;
            b.transform.position = Vector3.left;
            undo.EndAction();
            Object.DestroyImmediate(b.gameObject);  // deleted after the move
            Assert.True(undo.Undo());
            Assert.Equal(Vector3.right, a.transform.position);
        }
    }
}
