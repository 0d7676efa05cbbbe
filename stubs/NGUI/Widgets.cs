// Stand-in for the NGUI interface kit: widgets, panels, root, atlas, bars, button, grid, scroll view (state only).
using UnityEngine;

/// <summary>What widgets and panels share: an alpha that TweenAlpha drives.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	Material mMaterial;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>Sizes the widget to its image; there are no pixels here, so nothing changes.</summary>
	public virtual void MakePixelPerfect() { }

	protected virtual void Awake() { }
	protected virtual void OnEnable() { }
	protected virtual void OnDisable() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public Font trueTypeFont;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 720;
	public int manualHeight = 1280;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>A button: a disabled button takes no input (see UICamera).</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>Lays its active children out in cells, in sibling order, maxPerLine to a line (0: one line).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(along * cellWidth, -across * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

/// <summary>Nothing scrolls here: resetting the position has nothing to do.</summary>
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

/// <summary>A sprite flip-book; there are no frames here, so playing it does nothing.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public void Play() { }

	public void ResetToBeginning() { }
}
