/*
 * In debug builds only, draws debug buttons that change the user's gold or cash or show the quiz
 * toast.
 */
using UnityEngine;

public class TestCode : MonoBehaviour {


    public TestCode()
    {
    }

    void OnGUI()
    {

        // OnGUI runs on every GUI event, so this check runs each time.
        if (!DebugMode.IsDebugBuild())
        {
            return;
        }

        // The buttons stack vertically inside a 720x1280 area whose corner is at (240,150).
        GUILayout.BeginArea(new Rect(240, 150, 720, 1280));

        if (GUILayout.Button("골드 +1,000,000,000,000,000,000", GUILayout.Width(120), GUILayout.Height(50)))
        {
            MonoSingleton<DataManager>.Instance.SetUserGold((ScottGarland.BigInteger)1000000000000000000L, false, false);
            // Called after the data change so the menu bar shows the new amounts.
            MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
        }
        if (GUILayout.Button("보석 +100,000,000", GUILayout.Width(120), GUILayout.Height(50)))
        {
            MonoSingleton<DataManager>.Instance.SetUserCash(100000000L);

            MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
        }
        if (GUILayout.Button("우주퀴즈", GUILayout.Width(120), GUILayout.Height(50)))
        {
            MonoSingleton<StartMain>.Instance.ShowQuizToast();
        }
        GUILayout.EndArea();
    }
}
