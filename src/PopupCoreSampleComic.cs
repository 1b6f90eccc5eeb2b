using UnityEngine;

/// <summary>
/// The comic shown when the core sample is dug up; its pictures live in the scene.
/// </summary>
public class PopupCoreSampleComic : PopupBase
{
	public tk2dUIItem closeButton;

	void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
	}

	void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
	}

	private void HandleCloseClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}
}
