/*
 * Grows a trigger box a little past the current selection in one axis direction, and when that box
 * touches anything outside the "3DAxis" layer, shifts this object by the same step in that
 * direction. AddBoxDisableChildMeshCollider sets this up when the static isSorption flag is on. It
 * sizes the box from SelectThing's selection bounds, turns off the selection's own colliders, and
 * adds a gravity-free Rigidbody so trigger events fire. CloseBoxColliderAndRigidbody undoes the
 * setup, using colldierList to re-enable the colliders that were turned off.
 */
using System.Collections.Generic;
using UnityEngine;


public class ThingSorption : MonoBehaviour
{
    /// <summary>
    /// Step in world units, used both for how far the box reaches past the selection and how far
    /// OnTriggerEnter moves the object; it is static, so all instances share it.
    /// </summary>
    public  static float  distance = 0.2f;
    /// <summary>
    /// Chooses whether AddBoxDisableChildMeshCollider builds the trigger setup or tears it down.
    /// </summary>
    public static bool isSorption;
    public static bool isMove = true;
    /// <summary>
    /// Holds the selection colliders disabled by AddBoxDisableChildMeshCollider, so
    /// CloseBoxColliderAndRigidbody can turn them back on.
    /// </summary>
    private List<Collider> colldierList = new List<Collider>();
    public BoxMoveDirection moveDirection;

    // Start is called before the first frame update
    void Start()
    {
        // The box starts off and zero-sized, so no trigger fires before
        // AddBoxDisableChildMeshCollider sets it up.
        BoxCollider box = transform.GetComponent<BoxCollider>();
        if (box)
        {
            box.enabled = false;
            box.size = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
      
    }
    /// <summary>
    /// Fits the box to the selection bounds, then grows it by distance on the leading side of
    /// moveDirection only. For example, with bounds size (1,1,1) and X, the size becomes (1.2,1,1)
    /// and the center moves +0.1 in x, so the box reaches 0.2 past the +x face and not past the -x
    /// face. It does nothing if the box is missing or disabled.
    /// </summary>
    private void SetBoxColliderSize()
    {
        
            BoxCollider box = transform.GetComponent<BoxCollider>();
            if (box && box.enabled)
            {
                Bounds bound = SelectThing.CalculationSelectListBounds();
                Vector3 moveOffset = bound.center - transform.position;
                box.center = moveOffset;
                switch (moveDirection)
                {
                    case BoxMoveDirection.X:
                        box.size = bound.size + new Vector3(distance, 0, 0);
                        box.center = new Vector3(moveOffset.x + distance * 0.5f, moveOffset.y, moveOffset.z);
                        break;
                    case BoxMoveDirection.BackX:
                        box.size = bound.size + new Vector3(distance, 0, 0);
                        box.center = new Vector3(moveOffset.x - distance * 0.5f, moveOffset.y, moveOffset.z);
                        break;
                    case BoxMoveDirection.Y:
                        box.size = bound.size + new Vector3(0, distance, 0);
                        box.center = new Vector3(moveOffset.x, moveOffset.y + distance * 0.5f, moveOffset.z);
                        break;
                    case BoxMoveDirection.BackY:
                        box.size = bound.size + new Vector3(0, distance, 0);
                        box.center = new Vector3(moveOffset.x, moveOffset.y - distance * 0.5f, moveOffset.z);
                        break;
                    case BoxMoveDirection.Z:
                        box.size = bound.size + new Vector3(0, 0, distance);
                        box.center = new Vector3(moveOffset.x, moveOffset.y, moveOffset.z + distance * 0.5f);
                        break;

                    case BoxMoveDirection.BackZ:
                        box.size = bound.size + new Vector3(0, 0, distance);
                        box.center = new Vector3(moveOffset.x, moveOffset.y, moveOffset.z - distance * 0.5f);
                        break;

                }

            }
        
    }
    void OnTriggerEnter(Collider other)
    {

        // Contacts with "3DAxis" objects are ignored; any other contact moves this object one
        // distance step in moveDirection.
        if (LayerMask.LayerToName(other.gameObject.layer) != "3DAxis")
        {
            switch (moveDirection)
            {
                case BoxMoveDirection.X:
                    transform.position = new Vector3(transform.position.x + distance, transform.position.y, transform.position.z); ;
                    break;
                case BoxMoveDirection.BackX:
                    transform.position = new Vector3(transform.position.x - distance, transform.position.y, transform.position.z); ;
                    break;
                case BoxMoveDirection.Y:
                    transform.position = new Vector3(transform.position.x, transform.position.y + distance, transform.position.z); ;
                    break;
                case BoxMoveDirection.BackY:
                    transform.position = new Vector3(transform.position.x, transform.position.y - distance, transform.position.z); ;
                    break;
                case BoxMoveDirection.Z:
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + distance); ;
                    break;
                case BoxMoveDirection.BackZ:
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - distance); ;
                    break;
            }
            isMove = false;
        }
    }
    public void AddBoxDisableChildMeshCollider()
    {
        if (ThingSorption.isSorption)
        {
            if (!transform.GetComponent<BoxCollider>())
            {
                transform.gameObject.AddComponent<BoxCollider>();
            }
            BoxCollider bc = transform.GetComponent<BoxCollider>();
            bc.enabled = true;
            // Trigger mode reports contacts without pushing other bodies.
            bc.isTrigger = true;
            SetBoxColliderSize();
            // Cleared first, so the list holds only the current selection's colliders.
            colldierList.Clear();
            SelectThing.GetSelectListCollider(ref colldierList);
            // Turned off so the selection's own colliders do not set off the new trigger box.
            foreach (Collider c in colldierList)
            {
                c.enabled = false;
            }
            if (!transform.GetComponent<Rigidbody>())
            {
                transform.gameObject.AddComponent<Rigidbody>();
            }
            // Unity sends trigger events only when a Rigidbody is involved; gravity is off so the
            // object does not fall.
            transform.GetComponent<Rigidbody>().useGravity = false;

        }
        else
        {
            CloseBoxColliderAndRigidbody();
        }
        

    }
   

    public void CloseBoxColliderAndRigidbody()
    {
        BoxCollider bc = transform.GetComponent<BoxCollider>();
        if (bc)
        {
            bc.enabled = false;
            // Zero size returns the box to its Start state.
            bc.size = Vector3.zero;
        }
        Rigidbody rBody = transform.GetComponent<Rigidbody>();
        if (rBody)
        {
            // Removed at once rather than at the end of the frame.
            DestroyImmediate(rBody);
        }
        foreach (Collider c in colldierList)
        {
            c.enabled = true;
        }
        // Cleared so a later call does not re-enable colliders that are no longer tracked.
        colldierList.Clear();
    }
}
