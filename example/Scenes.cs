using UnityEngine;

/// <summary>
/// The scenes of the game, built in code as their scene files would hold them.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Sandbox", BuildSandbox);
        Engine.RegisterScene("Main Menu", BuildMainMenu);
        Engine.RegisterScene("Level TUT", () => BuildLevelOne("Level TUT", "Level 1", -1, true));
        Engine.RegisterScene("Level 1", () => BuildLevelOne("Level 1", "Level 4", 1, false));
        Engine.RegisterScene("Level 4", () => BuildLevelOne("Level 4", "Level 5", 4, false));
        Engine.RegisterScene("Level 5", BuildLevelFive);
        Engine.RegisterScene("Level 6", BuildLevelSix);
        Engine.RegisterScene("End Credits", BuildEndCredits);
    }

    /// <summary>
    /// The line prototypes and debug helpers: a Paintable canvas on the left, a Player area on the
    /// right, a gizmo camera and the persistent DDOL object.
    /// </summary>
    private static void BuildSandbox()
    {
        Build.Camera("Main Camera", null, true);

        GameObject brushPrefab = Engine.Prefab("Brush Line");
        brushPrefab.AddComponent<LineRenderer>();
        Build.Add<Brush>("Brush").Set("brush", brushPrefab);

        GameObject linePrefab = Engine.Prefab("Line");
        linePrefab.AddComponent<LineRenderer>();
        linePrefab.AddComponent<EdgeCollider2D>();
        linePrefab.AddComponent<Line>();
        Build.Add<LineCreator>("LineCreator").Set("linePrefab", linePrefab);

        Build.Box(Build.Object("Canvas", null, -4, 0), 6, 8).tag = "Paintable";
        Build.Box(Build.Object("Player Area", null, 5, 0), 4, 4).tag = "Player";

        GameObject gizmoCamera = Build.Object("Gizmo Camera", null, 0, 0);
        test gizmo = gizmoCamera.AddComponent<test>();
        gizmo.Set("cam", gizmoCamera.GetComponent<Camera>());
        gizmoCamera.GetComponent<Camera>().orthographic = true;

        Build.Add<CursorResolutionScalerDebbuger>("Resolution Debugger");
        Build.Add<DDOL>("DDOL");
        Build.Add<testingbullshit>("Testing");
    }
}
