using UnityEngine;

public class NormalShopButton : MonoBehaviour
{

	public GameObject glow;
	public GameObject sprite;
	public GameObject levelPanel;


	void OnEnable()
	{
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		EventsManager.onSelectorUpdateCompleteE += OnSelectorUpdateComplete;
	}

	void OnDisable()
	{
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		EventsManager.onSelectorUpdateCompleteE -= OnSelectorUpdateComplete;
	}

	/// <summary>
	/// Used when the map asked to open the shop directly: once the selector settles, the panel
	/// slides in, the shop is reported open as on a manual open, and the flag clears so it
	/// happens only once.
	/// </summary>
	void OnSelectorUpdateComplete()
	{
		if (SingletonMonoBehaviour<LevelData>.Instance.goToLevelShop)
		{
			// Item buttons refresh only after the slide ends, at x = -1585, the same target as a
			// manual open.
			iTween.MoveTo(levelPanel, iTween.Hash("x", -1585f, "time", 0.5f, "onCompleteTarget", gameObject, "onComplete", "UpdateShopItemSelection"));
			EventsManager.OnLevelShopOpen();
			SingletonMonoBehaviour<LevelData>.Instance.goToLevelShop = false;
		}
	}

	void UpdateShopItemSelection()
	{
		EventsManager.OnUpdateItemButton();
	}

	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
		{
			glow.active = false;
			sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_button3");
		}
	}

	void Unpressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		// Opens on release over the button without needing a matching press here.
		if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
		{
			AudioController.Play("button_next");
			iTween.MoveTo(levelPanel, iTween.Hash("x", -1585f, "time", 0.5f));
			EventsManager.OnLevelShopOpen();
		}
		// The normal sprite and glow come back on any release, wherever it lands.
		if(glow)
		{
			glow.active = true;
			sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_button1");
		}
	}
}
