// The host's RockManLobby scene builder: the root objects the Unity scene file held, with their serialized values
// (the RockMan scene: RockManScene.cs).
using UnityEngine;

public static class Scenes
{
	// RockManLobby (loaded first): LoadUI. It keeps itself across scene loads and instantiates the UIRoot prefab
	// (Resources/UI/Prefabs/UIRoot.prefab.json) unless a "UIRoot" exists. The prefab holds the rest of the UI as one
	// hierarchy that RockManUIMain keeps across scene loads (DontDestroyOnLoad on its root): RockManUIMain with the UI
	// camera (UICamera) and the effect camera, Localization, the singletons and LoadUIPanel with the panels.
	public static void BuildLobby()
	{
		LoadUI loadUI = new GameObject("LoadUI").AddComponent<LoadUI>();
		loadUI.UIRootPfbObj = Resources.Load("UI/Prefabs/UIRoot", typeof(GameObject)) as GameObject;
	}
}
