// The host's scene builders: the root objects each Unity scene file held, with their serialized values.
using UnityEngine;

static class Scenes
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

	// RockMan (the game): a placeholder until its builder is written.
	public static void BuildGame()
	{
		Debug.Log("scene RockMan: no builder yet (placeholder)");
	}
}
