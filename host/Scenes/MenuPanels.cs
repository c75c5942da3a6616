// Scene table: the single-event menu (Menu/SingleMenuCanvas) and the item picker
// (Common/ItemCanvas, Common/ItemCanvasTate).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    private static void RegisterMenuPanels()
    {
        Prefab("Menu/SingleMenuCanvas", () =>
        {
            var g = Obj("SingleMenuCanvas", typeof(Canvas), typeof(SingleMenu));
            var s = g.GetComponent<SingleMenu>();
            s.SingleMenuCanvas = g.GetComponent<Canvas>();
            s.dropDown = Obj(g, "TrainingDropdown", typeof(Dropdown)).GetComponent<Dropdown>(); // not the Menu's dropDown
            // The event buttons, named after the lock keys SetPlayerStatus writes (name + "RockStatus").
            var names = "JumpButton ArcheryButton JavelinButton TrippleJump Hammer Hurdle PoleVault 400mRun Canoe Shooting Trampoline AllSingle".Split(' ');
            s.buttonList = new Button[names.Length];
            for (int i = 0; i < names.Length; i++) s.buttonList[i] = Obj(g, names[i], typeof(Button)).GetComponent<Button>();
            return g;
        });
        Prefab("Common/ItemCanvas", () => ItemCanvas("ItemCanvas"));
        Prefab("Common/ItemCanvasTate", () => ItemCanvas("ItemCanvasTate"));
    }

    // Item buttons itemImage1..16, each with its highlight frame Image (hidden) and its count Text.
    private static GameObject ItemCanvas(string name)
    {
        var g = Obj(name, typeof(Canvas), typeof(ItemController));
        var buttons = new Button[16];
        for (int i = 0; i < 16; i++)
        {
            var b = Obj(g, "itemImage" + (i + 1), typeof(Button));
            Obj(b, "Image").SetActive(false);
            Obj(b, "Text", typeof(Text));
            buttons[i] = b.GetComponent<Button>();
        }
        g.GetComponent<ItemController>().buttonList = buttons;
        return g;
    }
}
