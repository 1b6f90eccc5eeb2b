// Stand-in for 2D Toolkit (tk2d): the UI items, sprites, layout and camera the game calls. No drawing.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	// host: the player clicks this item
	public virtual void SimulateClick()
	{
		if (OnClick != null) { OnClick(); }
	}
}

public class tk2dUIToggleButton : tk2dUIItem
{
	public bool IsOn;
	public event System.Action<tk2dUIToggleButton> OnToggle;

	public override void SimulateClick()
	{
		IsOn = !IsOn;
		if (OnToggle != null) { OnToggle(this); }
		base.SimulateClick();
	}
}

public class tk2dSprite : MonoBehaviour
{
	public string spriteName { get; private set; }
	public int SortingOrder { get; set; }
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSlicedSprite : tk2dSprite
{
	private Vector2 mDimensions = new Vector2(50f, 50f);

	// also sizes the BoxCollider on the same object
	public Vector2 dimensions
	{
		get { return mDimensions; }
		set
		{
			mDimensions = value;
			BoxCollider bc = GetComponent<BoxCollider>();
			if (bc != null) { bc.size = new Vector3(value.x, value.y, bc.size.z); }
		}
	}

	public float GetHeight() { return mDimensions.y; }
}

public class tk2dUILayout : MonoBehaviour
{
	public Vector3 boundsMin { get; private set; }
	public Vector3 boundsMax { get; private set; }

	public void SetBounds(Vector3 min, Vector3 max)
	{
		boundsMin = min;
		boundsMax = max;
	}
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance;
	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
	void Awake() { Instance = this; }
}
