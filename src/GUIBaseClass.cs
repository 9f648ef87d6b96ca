using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the Canvas and every element the screens are built of. A button click is raised through
/// onButtonClickCallBackEvent(owner, index) when the button was given an owner, else through
/// onButtonClickListener(button).
/// </summary>
public class GUIBaseClass : MonoBehaviour
{
	public delegate void OnButtonClickEvent(GameObject go);
	public static event OnButtonClickEvent onButtonClickListener;

	public delegate void OnButtonClickCallBackEvent(GameObject owner, int index);
	public static event OnButtonClickCallBackEvent onButtonClickCallBackEvent;

	public enum alignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	public enum textalign { Left, Middle, Right }

	public int width = Constants.width;
	public int height = Constants.height;

	private GameObject canvas;

	void ButtonClickListener(GameObject go)
	{
		if (onButtonClickListener != null)
			onButtonClickListener(go);
	}

	void ButtonClickCallBackEvent(GameObject owner, int index)
	{
		if (onButtonClickCallBackEvent != null)
			onButtonClickCallBackEvent(owner, index);
	}

	void Awake()
	{
		canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	}

	/// <summary>
	/// Anchors and pivot both sit at the aligned corner or edge of the parent, so position is the
	/// offset from there.
	/// </summary>
	GameObject CreateElement(string name, Transform parent, alignment align, Vector2 size, Vector3 position)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		RectTransform rt = go.GetComponent<RectTransform>();
		Vector2 anchor = new Vector2((int)align % 3 / 2f, 1 - (int)align / 3 / 2f);
		rt.anchorMin = anchor;
		rt.anchorMax = anchor;
		rt.pivot = anchor;
		rt.sizeDelta = size;
		rt.anchoredPosition = position;
		go.transform.localPosition = position;
		return go;
	}

	public GameObject CreatePanel(string name, Color color)
	{
		return CreateSprite(name, canvas.transform, alignment.MiddleCenter, new Vector2(width, height), Vector2.zero, color);
	}

	public GameObject CreateSprite(string name, Transform parent)
	{
		return CreateSprite(name, parent, alignment.MiddleCenter, Vector2.zero, Vector2.zero);
	}

	public GameObject CreateSprite(string name, Transform parent, alignment align, Vector2 size, Vector3 position)
	{
		return CreateSprite(name, parent, align, size, position, Color.white);
	}

	public GameObject CreateSprite(string name, Transform parent, alignment align, Vector2 size, Vector3 position, Color color)
	{
		GameObject go = CreateElement(name, parent, align, size, position);
		go.AddComponent<Image>().color = color;
		return go;
	}

	public GameObject CreateImage(string name, Transform parent, Sprite sprite, alignment align, Vector2 size, Vector3 position)
	{
		GameObject go = CreateSprite(name, parent, align, size, position);
		go.GetComponent<Image>().sprite = sprite;
		return go;
	}

	/// <summary>
	/// The element is named by its text, so a screen can find a label by what it says.
	/// </summary>
	public GameObject CreateText(string text, Transform parent, Font font, alignment align, Vector2 size, Vector3 position, textalign textAlign, int fontSize, Color color)
	{
		GameObject go = CreateElement(text, parent, align, size, position);
		Text t = go.AddComponent<Text>();
		t.text = text;
		t.font = font;
		t.fontSize = fontSize;
		t.color = color;
		t.alignment = TextAnchor.MiddleLeft + (int)textAlign;
		return go;
	}

	public GameObject CreateButton(string name, Transform parent, alignment align, Vector2 size, Vector3 position, Color color, GameObject owner = null, int index = 0)
	{
		GameObject go = CreateSprite(name, parent, align, size, position, color);
		go.AddComponent<Button>().onClick.AddListener(() =>
		{
			if (owner != null)
				ButtonClickCallBackEvent(owner, index);
			else
				ButtonClickListener(go);
		});
		return go;
	}

	/// <summary>
	/// The content of a scroll view: its rows are stacked by a VerticalLayoutGroup, and it is moved
	/// through its RectTransform.
	/// </summary>
	public GameObject CreateScrollableContent(string name, GameObject parent, alignment align, Vector2 size)
	{
		GameObject content = CreateElement(name, parent.transform, align, size, Vector2.zero);
		content.AddComponent<VerticalLayoutGroup>();
		return content;
	}

	public void MakeItemScrollable(GameObject item, float height)
	{
		item.AddComponent<LayoutElement>().minHeight = height;
	}

	public VerticalLayoutGroup AddVerticalLayoutGroup(GameObject go, int? top = null, int? bottom = null, int? left = null, int? right = null, float? spacing = null)
	{
		VerticalLayoutGroup vlg = go.AddComponent<VerticalLayoutGroup>();
		vlg.padding = new RectOffset { top = top ?? 0, bottom = bottom ?? 0, left = left ?? 0, right = right ?? 0 };
		vlg.spacing = spacing ?? 0;
		return vlg;
	}
}
