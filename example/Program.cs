// The start: dotnet run --project example -- LANE [SEED]. Builds the scene, clicks lane LANE and runs
// frames of 1/60 s until the round ends or the time limit passes.
using System;
using UnityEngine;

const float cFrame = 1f / 60f;
const float cTimeLimit = 60f;

int lane = -1;
int seed = Environment.TickCount;
if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out lane) || lane < 0 || lane > 2 ||
    (args.Length == 2 && !int.TryParse(args[1], out seed)))
{
    Console.WriteLine("usage: dotnet run --project example -- LANE [SEED]   (LANE is 0, 1 or 2)");
    return 1;
}

UnityEngine.Random.InitState(seed);
Engine.Clear();
GameScene scene = GameScene.Build();
Engine.Frame(cFrame);
Line[,] lines = scene.lineManager.lineArray;
Console.WriteLine($"seed {seed}; the stage, top row first:");
for (int y = lines.GetLength(0) - 1; y >= 0; y--)
{
    Console.WriteLine($"  row {y}: {lines[y, 0].LineType,-9} {lines[y, 1].LineType,-9} {lines[y, 2].LineType,-9}");
}

scene.buttons[lane].gameObject.SendMessage("OnClick", null);
Console.WriteLine($"lane {lane} clicked");
while (Time.time < cTimeLimit && !scene.lineManager.GameClearFlg && scene.ball.gameObject.activeSelf)
{
    Engine.Frame(cFrame);
}
string end = scene.lineManager.GameClearFlg ? "clear" : scene.ball.gameObject.activeSelf ? "time limit" : "game over";
Console.WriteLine($"{end} at {Time.time:F2} s, ball at {scene.ball.transform.localPosition}");
return 0;
