// Scene table: Title (with the singletons kept across scenes), Loading and Menu.
using UnityEngine;

public static partial class SceneTable
{
    private static void RegisterCommon()
    {
        Scene("Title", () =>
        {
            MainCamera();
            Obj("Title", typeof(Title));
            Obj("AudioForTitle", typeof(AudioSource), typeof(AudioForTitle));
            Obj("UserAuth", typeof(UserAuth));
            Obj("AudioPlay", typeof(AudioSource), typeof(AudioPlay));
            Obj("AudioSePlay", typeof(AudioSource), typeof(AudioSePlay));
            Obj("RankingManager", typeof(RankingManager));
            Obj("SetPlayerStatus", typeof(SetPlayerStatus));
            Obj("GachaItemManager", typeof(GachaItemManager));
        });
        Scene("Loading", () =>
        {
            MainCamera();
            Obj("Loading", typeof(Loading));
        });
        Scene("Menu", () =>
        {
            MainCamera();
            Tagged("GameController", Obj("GameController", typeof(Menu), typeof(StaminaManager)));
        });
    }
}
