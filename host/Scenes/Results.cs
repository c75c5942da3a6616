// Scene table: the event result screens (stage complete, game over) and the ranking boards.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>
    /// Registers seven prefabs. The Tate pairs differ only in name, plus the isTateDisplay flag on
    /// the stage-complete canvas.
    /// </summary>
    private static void RegisterResults()
    {
        Prefab("Common/StageCompleteCanvas", () => StageCompleteCanvas("StageCompleteCanvas", false));
        Prefab("Common/StageCompleteCanvasTate", () => StageCompleteCanvas("StageCompleteCanvasTate", true));
        Prefab("Common/GameOverCanvas", () => Obj("GameOverCanvas", typeof(Canvas)));
        Prefab("Common/GameOverCanvasTate", () => Obj("GameOverCanvasTate", typeof(Canvas)));
        Prefab("Ranking/CommonRankingCanvas", () => CommonRankingCanvas("CommonRankingCanvas"));
        Prefab("Ranking/CommonRankingCanvasTate", () => CommonRankingCanvas("CommonRankingCanvasTate"));
        Prefab("Ranking/RankingCanvas", () =>
        {
            // Here GetRankingData sits on the board's root, while CommonRankingCanvas puts it on
            // its scroll view's Content.
            var g = Obj("RankingCanvas", typeof(Canvas), typeof(RankingCanvasController), typeof(GetRankingData));
            var c = g.GetComponent<RankingCanvasController>();
            // Each call to RankingRow builds a new row, so every board holds its own row object.
            c.prefab = RankingRow();
            c.content = Obj(Obj(g, "TotalScrollView", typeof(ScrollRect)), "Content");
            return g;
        });
    }

    private static GameObject StageCompleteCanvas(string name, bool tate)
    {
        var g = Obj(name, typeof(Canvas));
        Obj(g, "GameObject", typeof(StageCompleteController)).GetComponent<StageCompleteController>().isTateDisplay = tate;
        return g;
    }

    private static GameObject CommonRankingCanvas(string name)
    {
        var g = Obj(name, typeof(Canvas), typeof(CommonRankingCanvasController));
        // Content is nested under CommonScrollView and carries GetRankingData, whose RankingCanvas
        // points back to this board's root Canvas.
        var data = Obj(Obj(g, "CommonScrollView", typeof(ScrollRect)), "Content", typeof(GetRankingData)).GetComponent<GetRankingData>();
        data.RankingCanvas = g.GetComponent<Canvas>();
        data.prefab = RankingRow();
        // The loading view starts active and the error view starts hidden.
        data.loadingView = Obj(g, "LoadingView");
        data.errorView = Obj(g, "ErrorView");
        data.errorView.SetActive(false);
        return g;
    }

    // The row prefab of the boards (an asset of its own, referenced by the boards' fields).
    private static RectTransform RankingRow()
    {
        // The cast on return needs Obj to have given the row a RectTransform; a plain Transform
        // would throw InvalidCastException.
        var row = Obj("RankingRow");
        Obj(row, "RankText", typeof(Text));
        Obj(row, "NameText", typeof(Text));
        Obj(row, "ScoreText", typeof(Text));
        Obj(row, "Image", typeof(Image));
        return (RectTransform)row.transform;
    }
}
