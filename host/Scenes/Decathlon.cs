// Scene table: the decathlon select canvas (Menu/DecathlonSelectCanvas) that Menu opens to start a run.
using UnityEngine;

public static partial class SceneTable
{
    private static void RegisterDecathlon()
    {
        Prefab("Menu/DecathlonSelectCanvas", () => Obj("DecathlonSelectCanvas", typeof(Canvas), typeof(DecathlonSelectController)));
    }
}
