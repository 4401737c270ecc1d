/*
 * Slides the right panel out of view and back with DOTween, and tweens the right edge of the
 * bottom middle panel in step so that panel grows into the freed space or shrinks back. A small
 * show button is visible only while the panel is hidden. The component also wires the quick create
 * and help buttons, and shows the cursor again whenever the mouse moves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 右侧面板的管理。
/// </summary>
public class RightPanelManage : MonoBehaviour
{
	Button hideButton;
	Button showButton;
	RectTransform rectTrans;
	const float animatTime = 0.5f;
	private Button creatButton;
	private Button helpButton;
	Vector2 preMousPos;
	void Awake()
	{
		rectTrans = transform.GetComponent<RectTransform>();
		// The panel starts at x = 0, the shown position, with the show button hidden.
		rectTrans.anchoredPosition = new Vector2(0, rectTrans.anchoredPosition.y);
		hideButton = transform.Find("ViewPort/TopPanel/ToggleGroup/HideButton/Button").GetComponent<Button>();
		showButton = transform.Find("RightShowButton/Button").GetComponent<Button>();
		hideButton.onClick.AddListener(OnHideLeftPanel);
		showButton.onClick.AddListener(OnShowLeftPanel);
		showButton.transform.parent.gameObject.SetActive(false);
		creatButton = transform.Find("QuickOperator/CreateNode").GetComponent<Button>();
		creatButton.onClick.AddListener(OnCreateClick);
		helpButton =  transform.Find("QuickOperator/HelpNode").GetComponent<Button>();
		helpButton.onClick.AddListener(OnHelpClick);
	}

	void Start()
	{
		preMousPos = Input.mousePosition;
	}

	void Update()
	{
		//鼠标移动时显示鼠标
		if (Vector2.Distance((Vector2)Input.mousePosition, preMousPos) > 0.01f)
		{
			preMousPos = Input.mousePosition;
			Cursor.visible = true;
		}
	}

	private void OnDestroy()
	{
		hideButton.onClick.RemoveListener(OnHideLeftPanel);
		showButton.onClick.RemoveListener(OnShowLeftPanel);
		helpButton.onClick.RemoveListener(OnHelpClick);
		creatButton.onClick.RemoveListener(OnCreateClick);
	}

	/// <summary>
	/// 右侧面板的隐藏
	/// </summary>
	public void OnHideLeftPanel()
	{

		//创建一个动画序列
		Sequence midSeq = DOTween.Sequence();
		// Moves the panel right by its own width. The show button appears only after the slide
		// finishes.
		Tweener rightPanelTwe = rectTrans.DOAnchorPosX(rectTrans.rect.width, animatTime).SetEase(Ease.OutCubic).OnComplete(() =>
		{

			showButton.transform.parent.gameObject.SetActive(true);
		});
		midSeq.Insert(0, rightPanelTwe);
		// 0.05 s in, the middle panel's offsetMax.x tweens to 0 so it reaches the right edge.
		midSeq.InsertCallback(0.05f, () =>
							  {
								  CallBackTween(0, animatTime);
							  });
	}
	/// <summary>
	/// 回调中间的动画
	/// </summary>
	/// <param name="widthValue"></param>
	private void CallBackTween(float widthValue, float duration)
	{
		RectTransform rect = FindUIObject.bottomMiddleManage.transform.GetComponent<RectTransform>();
		DOTween.To(() => rect.offsetMax,
								  x => rect.offsetMax = x, new Vector2(widthValue, rect.offsetMax.y), duration).SetEase(Ease.OutCubic);
	}
	/// <summary>
	/// 右侧面板的打开
	/// </summary>
	public void OnShowLeftPanel()
	{
		//创建一个动画序列
		Sequence midSeq = DOTween.Sequence();
		Tweener rightPanelTwe = rectTrans.DOAnchorPosX(0, animatTime).SetEase(Ease.OutCubic);
		// In reverse order: the middle panel starts at once and the panel follows 0.05 s later.
		// offsetMax.x goes to minus the panel width, e.g. -300 for a 300-wide panel, which leaves
		// room for it.
		midSeq.Insert(0.05f, rightPanelTwe);
		midSeq.InsertCallback(0, () =>
							  {
								  CallBackTween(-(rectTrans.rect.width), animatTime);
							  });
		showButton.transform.parent.gameObject.SetActive(false);
	}

	public void OnCreateClick()
	{
		FindUIObject.quickOperatorManange.ShowQuickOperatorPanel();
	}

	public void OnHelpClick()
	{
		FindUIObject.helpPanelManage.ShowPanel();
	}

}
