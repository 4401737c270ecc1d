/*
 * Draws a laser from the controller model under tra and uses its raycast hit to highlight case
 * items placed on a circle around the world origin. While VRPageMove reports Stop, the item under
 * the ray slides 0.15 units per frame until it is radiusToCamer - 2 from the origin, brightening
 * as it goes. The previously highlighted item is put back on the outer circle and greyed. A
 * trigger press over an item passes its number to VRPageMove.onItemButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaySelectCase : MonoBehaviour
{
	public Transform tra;
	LineRenderer line;
	RaycastHit hitInfo;
    AudioSource selectAudio;
    public float MoveDuation = 0.5f;
    GameObject RecordObject;
    float radiusToCamer = 0;
    int recordGuid;
    Vector3 OrigPos;
    Vector3 veclocity;
    Color colorVec;
    // Use this for initialization
    void Awake () {
        line = transform.GetComponent<LineRenderer>();
        line.enabled = false;
        // Read once, so later changes to VRPageMove.recordRadius do not reach this script.
        radiusToCamer = VRPageMove.recordRadius;
        selectAudio = transform.GetComponent<AudioSource>();
        selectAudio.Stop();
    }

    void Start () {

    }

	// Update is called once per frame
	void Update () {
        // Runs only while tra has a child; that model must contain tip/attach, or Find returns
        // null and the next lines throw.
        if (tra.childCount > 0)
        {

			Transform attachPoint = tra.Find ("tip/attach");
            if (!line.enabled)
            {
                line.enabled = true;
            }
			line.SetPosition (0, attachPoint.position);
			line.SetPosition (1, attachPoint.position + attachPoint.forward*1000);

			Ray ray = new Ray(attachPoint.position, attachPoint.forward);//以控制器3d模型的方向发射出一条射线
            // A frame without a hit leaves the current highlight as it is.
            if (Physics.Raycast(ray, out hitInfo, 1000f))
            {
                GameObject hitTarget = hitInfo.collider.gameObject;
                CaseSeletAnimation(hitTarget);
            }
        }
    }
    private void CaseSeletAnimation(GameObject hitTarget)
    {
        if (hitTarget != null)
        {
            if (VRPageMove.pageMove == VRPageMove.PageMove.Stop)
            {
                if (recordGuid != hitTarget.transform.GetInstanceID() && RecordObject != null)
                {
                    // Back on the outer circle along the item's yaw: x = r·sin(yaw), z =
                    // r·cos(yaw), so r = 10 and yaw 90 give (10, y, 0).
                    float tagetX = radiusToCamer * Mathf.Sin(RecordObject.transform.eulerAngles.y * Mathf.PI / 180f);

                    float tagetZ = radiusToCamer * Mathf.Cos(RecordObject.transform.eulerAngles.y * Mathf.PI / 180f);
                    RecordObject.transform.position = new Vector3(tagetX, RecordObject.transform.position.y, tagetZ);
                    // Tinting happens only when this object is not named 0.
                    if (transform.name != "0")
                    {
                        RecordObject.transform.Find("Image").GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 100f / 255f);
                    }
                }
                if (hitTarget.transform.name.IndexOf("VRCaseItem") == 0)
                {
                    //聚光处理
                    if (recordGuid != hitTarget.transform.GetInstanceID())
                    {
                        // Runs once per new target: it stores the inner resting point and a 0.15
                        // step toward it from this object, and starts the select sound.
                        float x = (radiusToCamer - 2f) * Mathf.Sin(hitTarget.transform.eulerAngles.y * Mathf.PI / 180f);

                        float z = (radiusToCamer - 2f) * Mathf.Cos(hitTarget.transform.eulerAngles.y * Mathf.PI / 180f);

                        recordGuid = hitTarget.transform.GetInstanceID();

                        OrigPos = new Vector3(x, hitTarget.transform.position.y, z);
                        veclocity = (OrigPos - transform.position).normalized * 0.15f;

                        RecordObject = hitTarget.transform.gameObject;

                        colorVec = new Color(Mathf.Abs(0.15f), Mathf.Abs(0.15f), Mathf.Abs(0.15f), 0f);
                        if (!selectAudio.isPlaying)
                        {
                            selectAudio.Play();
                        }
                    }
                    // The step is kept horizontal, and subtracting it moves the item opposite to
                    // the direction from this object to the resting point.
                    veclocity.y = 0f;
                    hitTarget.transform.position = hitTarget.transform.position - veclocity;
                    if (transform.name != "0")
                    {
                        Image hitTargetImage = hitTarget.transform.Find("Image").GetComponent<Image>();
                        hitTargetImage.color = hitTargetImage.color + colorVec;
                    }
                    // Within the inner radius the item is snapped onto the inner circle every
                    // frame, so it stops there; r = 10 keeps it 8 units out.
                    if (Vector3.Distance(hitTarget.transform.position, Vector3.zero) <= radiusToCamer - 2f)
                    {
                        float x = (radiusToCamer - 2f) * Mathf.Sin(hitTarget.transform.eulerAngles.y * Mathf.PI / 180f);

                        float z = (radiusToCamer - 2f) * Mathf.Cos(hitTarget.transform.eulerAngles.y * Mathf.PI / 180f);
                        hitTarget.transform.position = new Vector3(x, OrigPos.y, z);

                        RecordObject.transform.position = new Vector3(x, OrigPos.y, z);

                        if (transform.name != "0")
                        {
                            Image hitTargetImage = hitTarget.transform.Find("Image").GetComponent<Image>();
                            hitTargetImage.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                        }
                    }
                }

                if (RecordObject != null)
                {
                    // A sunk item puts the recorded one back and clears hitTarget, so the trigger
                    // below cannot select it.
                    if (hitTarget.transform.position.y <= VRPageMove.undergroundPosY)
                    {
                        float tagetX = radiusToCamer * Mathf.Sin(RecordObject.transform.eulerAngles.y * Mathf.PI / 180f);

                        float tagetZ = radiusToCamer * Mathf.Cos(RecordObject.transform.eulerAngles.y * Mathf.PI / 180f);
                        RecordObject.transform.position = new Vector3(tagetX, RecordObject.transform.position.y, tagetZ);
                        hitTarget = null;
                    }
                }

                // Trigger lasts only the frame it is pressed, since HandDirectionController resets
                // the state on each tracked frame.
                if (HandDirectionController.controllIndex == HandDirectionController.ControllIndex.Trigger)
                {
                    if (hitTarget != null)
                    {
                        if (hitTarget.transform.name.IndexOf("VRCaseItem") == 0)
                        {
                            // Drops the 10-character VRCaseItem prefix, so VRCaseItem3 gives 3; a
                            // non-numeric suffix makes int.Parse throw.
                            int num = int.Parse(hitTarget.transform.name.Substring(10, hitTarget.transform.name.Length - 10));
                            VRPageMove.onItemButtonClick(num);
                        }
                    }
                }
            }
        }
    }
}
