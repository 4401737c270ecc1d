/*
 * A clickable entry in the help list that holds one video clip plus a title and description. A
 * click loads these into the shared video player reached through FindUIObject.helpPanelManage and
 * resets it. The entry then becomes that manager's selectItem, which takes the highlight colour
 * from the previous selection. Hover highlights the label. Leaving the entry restores the normal
 * colour unless it is the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public class HelpItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public VideoClip videoClip;
    private Text showText;
    private string titleText;
    private string contentText;
    private Color heightColor = new Color(254.0f / 255, 62.0f / 255, 98.0f / 255, 1);
    private Color normalColor = new Color(51.0f / 255, 51.0f / 255, 51.0f / 255, 1);
    // Start is called before the first frame update
    void Awake()
    {
        // Every label and colour method below writes through this child "Text" reference.
        showText = transform.Find("Text").GetComponent<Text>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetShowText(string name,string title,string content)
    {
        showText.text = name;
        titleText = title;
        contentText = content;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PlayItemView();
    }

    public void PlayItemView(bool isMax=false)
    {
        // Swapping the clip and calling InitVideoState re-prepares the player, so the duration and
        // time labels are refreshed for this clip.
        VideoPlayerTeach teach = FindUIObject.helpPanelManage.videoPlayerTeach;
        teach.vPlayer.clip = videoClip;
        teach.InitVideoState();
        teach.SetShowLable(titleText, contentText);

        // Removes the highlight from the previous selection first, so only one entry keeps the
        // highlight colour.
        if (FindUIObject.helpPanelManage.selectItem == null)
        {//列表第一个会进入此if
            SetHeightColor();
        }
        else
        {
            FindUIObject.helpPanelManage.selectItem.SetNormalColor();
            SetHeightColor();
        }
        FindUIObject.helpPanelManage.selectItem = this;
        if(isMax)
        StartCoroutine(WaitPlay());
    }

    private IEnumerator WaitPlay()
    {
        // Waits 0.6 s after the clip switch, then enters full-screen playback through
        // OnPlayerMaxClick.
        yield return new WaitForSeconds(0.6f);
        FindUIObject.helpPanelManage.videoPlayerTeach.OnPlayerMaxClick();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetHeightColor();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaves the selected entry highlighted when the pointer moves away.
        if (this != FindUIObject.helpPanelManage.selectItem)
        {
            SetNormalColor();
        }
    }

    public void SetHeightColor()
    {
        showText.color = heightColor;
    }

    public void SetNormalColor()
    {
        showText.color = normalColor;
    }
}
