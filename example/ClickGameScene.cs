// The host's part: builds the ClickGame scene as the engine would from the scene file.
using UnityEngine;

public static class ClickGameScene
{
	public const string NAME = "ClickGame";

	public static void Register() { Host.RegisterScene(NAME, Build); }

	public static void Build()
	{
		var cameras = new GameObject("Cameras");
		cameras.AddComponent<Camera>();
		cameras.AddComponent<tk2dCamera>();
		new GameObject("AdMediationManager").AddComponent<AdMediationManagerStandIn>();
		new GameObject("GameCenterManager").AddComponent<GameCenterManagerStandIn>();

		var clickGameObject = new GameObject(NAME);
		clickGameObject.SetActive(false);
		ClickGame game = clickGameObject.AddComponent<ClickGame>();
		game.objectPoolPrefab = Prefab<ObjectPool>().gameObject;
		game.gameHudPrefab = Prefab<GameHud>().gameObject;
		game.dirtTopAreaPrefab = Prefab<DirtTopArea>().gameObject;
		game.bigBangAnimationPrefab = Prefab<BigBangAnimation>().gameObject;
		game.moneyNumberPrefab = Prefab<MoneyNumber>();
		game.damageNumberPrefab = Prefab<DamageNumber>();
		game.prestigeDarknessOverlayPrefab = Prefab<PrestigeDarknessOverlay>().gameObject;
		game.buildingManagerPrefab = Prefab<BuildingManager>().gameObject;
		game.adOfferManagerPrefab = Prefab<AdOfferManager>().gameObject;
		game.bossManagerPrefab = Prefab<BossManager>().gameObject;
		game.dirtBlocksClickAreaUiItem.gameObject.AddComponent<BoxCollider>();
		game.dirtBlocksClickAreaUiItem.gameObject.AddComponent<tk2dSlicedSprite>();
		clickGameObject.SetActive(true);
	}

	// the player touches the middle of the dirt click area in the next frame
	public static void TouchDirt()
	{
		Transform area = ClickGame.Instance.dirtBlocksClickAreaUiItem.transform;
		Vector3 size = area.GetComponent<BoxCollider>().size;
		Host.AddTouch(new Vector2(area.position.x + size.x / 2f, area.position.y + size.y / 2f));
	}

	// a prefab: an inactive object holding its component
	private static T Prefab<T>() where T : Component
	{
		var prefab = new GameObject(typeof(T).Name);
		prefab.SetActive(false);
		return prefab.AddComponent<T>();
	}
}
