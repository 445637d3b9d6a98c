// The RockMan scene (the game): the root objects the Unity scene file held, with their serialized values.
// GameManager.Awake finds the four managers by tag and loads the tables and the two robots; MapManager.Start builds
// the track from GameInfo/RoadInfo/BGInfo; the player runs along it led by Navigation.
using UnityEngine;

public static class RockManScene
{
	public static void Build()
	{
		// The project's Script Execution Order: HudPanelController.LateUpdate clears the HUD's key flags (buttons,
		// swipes, card taps), so it runs after Player.LateUpdate has read them (KeyProc).
		Engine.ExecutionOrder["HudPanelController"] = 100;

		// The track follower: a CharacterController kept on the centre lane under the player, whose triggers with the
		// road's Navi_Collider_n steer the run and measure the distance, and with Event_Collider start the event scripts.
		// Its height is the track height for the fall check. Layer Ignore Raycast: the bullets' and KillerBomb's casts
		// (Default|...) must not hit it.
		GameObject navigation = new GameObject("Navigation");
		navigation.tag = "Navigation";
		navigation.layer = LayerMask.NameToLayer("Ignore Raycast");
		CharacterController controller = navigation.AddComponent<CharacterController>();
		controller.center = new Vector3(0.0f, 1.0f, 0.0f);
		controller.radius = 0.5f;
		controller.height = 2.0f;
		navigation.AddComponent<Navigation>();

		GameObject mapManager = new GameObject("MapManager");
		mapManager.tag = "MapManager";
		mapManager.AddComponent<MapManager>();

		// The camera rig: CameraManager moves this object behind the player; its AudioSource plays the BGM and the
		// effect sounds (paused with the game). The 3D camera (Camera.main) is its child.
		GameObject cameraManager = new GameObject("CameraManager");
		cameraManager.tag = "CameraManager";
		cameraManager.AddComponent<AudioSource>();
		cameraManager.AddComponent<CameraManager>();

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.parent = cameraManager.transform;
		mainCamera.AddComponent<Camera>().fieldOfView = 60.0f;

		GameObject scriptManager = new GameObject("ScriptManager");
		scriptManager.tag = "ScriptManager";
		scriptManager.AddComponent<ScriptManager>();

		new GameObject("GameManager").AddComponent<GameManager>();
	}
}
