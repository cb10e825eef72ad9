// Builds the scene, reads commands from standard input (one a line, see README),
// and prints what the screen shows after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Building the scene runs no frame; the first Show prints the starting state.
var scene = new GameScene();
Show();
for (string line; (line = Console.ReadLine()) != null;)
{
    // Blank lines never reach Do, which would only log an error for them.
    if (line.Trim() == "") continue;
    if (!scene.Do(line)) Console.WriteLine("unknown command: " + line);
    Show();
}

void Show()
{
    Console.WriteLine($"-- scene {SceneManager.GetActiveScene().buildIndex}");
    // After a scene command the destroyed UIManager compares equal to null, so only the header
    // line prints.
    if (scene.ui == null) return;
    Console.WriteLine($"coins {scene.ui.CopperCoinsText.text}  food {scene.ui.FoodText.text}");
    foreach (var u in scene.units)
    {
        var m = u.GetComponent<MovementUnit>();
        // These are the same pixel coordinates that the typed mouse commands use.
        var p = Camera.main.WorldToScreenPoint(u.transform.position);
        // A y rotation of 180 means the unit faces left.
        var facing = u.transform.rotation.eulerAngles.y == 180 ? "left" : "right";
        Console.WriteLine($"{u.Name} at {p.x:0} {p.y:0} facing {facing}{(m.Choose.enabled ? " SELECTED" : "")}" +
            $" feet[{Set(m.animatorFeet)}] hands[{Set(m.animatorHnds)}]");
    }
    if (scene.ui.OtherCtive.activeSelf) Console.WriteLine("other-functions panel shown");
    var w = scene.info;
    if (w.gameObject.activeSelf)
        Console.WriteLine($"info: {w.NAME.text} |{w.STR.text}|{w.AGI.text}|{w.INT.text}| sliders {w.STR_br.value} {w.AGI_br.value} {w.INT_br.value}" +
            $" | hands {w.hnd1.sprite?.name ?? "-"} {w.hnd2.sprite?.name ?? "-"}{(w.ChooseWpBtn.activeSelf ? " | choose-weapon button" : "")}");
    if (scene.objects["Shop"].activeSelf)
        for (int i = 0; i < scene.goods.Count; i++)
            Console.WriteLine($"good {i}: {scene.goods[i].descp.text.Replace("\n", " / ")} [{scene.goods[i].onBtn.text}]");
    // OnGUI refills this every frame, so only a box drawn in the last frame shows.
    if (GUI.drawn.Count > 0) Console.WriteLine($"selection box {GUI.drawn[0]}");
    Console.WriteLine($"frame sprite {scene.animator.SpriteRender.sprite?.name}");
}

// Names of the Animator parameters currently true, in the order they were first set.
static string Set(Animator a) => string.Join(" ", a.values.Where(v => v.Value).Select(v => v.Key));
