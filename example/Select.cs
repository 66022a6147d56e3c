// The old selector's start scene (--scene select): UISelect with its hidden confirm panel and GameManager
// on the endless chain, beside the menu's objects whose start loads the profile and the configs that the
// fight levels read.
using UnityEngine;

public static class Select
{
    public static void Build()
    {
        Menu.Build();
        UISelect select = Scene.Make<UISelect>("UISelect", null);
        select.m_confirmPanel = Scene.Hidden(Scene.Make("ConfirmPanel", select.transform));
        GameManager chain = Scene.Make<GameManager>("GameManager", null);
        chain.m_sceneMode = SceneMode.Endless;
        chain.m_currentSelectedSceneNum = 1;
    }
}
