// Plays the part of the Unity player: loads the menu, then plays each line typed as one second at
// 50 frames a second, and prints a line of what the screen shows. Scenes.cs plays the scene files.
// Words of a line: key names held through that second and pressed on its first frame (W, A, S, D,
// LeftShift, Return), `click X Y` for the left mouse button at that screen point, `bgm V` and `se V`
// for the menu's sliders. Return presses the button on screen: the menu's start or play again.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Install();
UnityEngine.Random.InitState(1);
SceneManager.LoadScene(0);
// The menu is loaded at the end of the first frame and starts in the second.
Host.Frame();
Host.Frame();

// The story's animation events, at these seconds of the game scene.
var events = new (int second, string method, object value)[]
{
    (1, "Show", "小猫们走散了，快把它们找回来！"), (1, "CatCreator", 0), (2, "CatCreator", 0), (3, "CatCreator", 0),
    (4, "CatCreator", 1), (5, "CatCreator", 2),
    (10, "Show", "怪物来了！"), (10, "MonsterCreator", 0), (12, "MonsterCreator", 1), (14, "MonsterCreator", 2),
    (90, "Show", "怪物走了，小猫们安全了。"), (90, "StopAttack", null),
};
StoryManagement story = null;
int second = 0, storyFrame = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var keys = new List<KeyCode>();
    for (int i = 0; i < words.Length; i++)
    {
        if (words[i] == "click") Host.Click(new Vector3(float.Parse(words[++i]), float.Parse(words[++i]), 0));
        else if (words[i] == "bgm") Scenes.volume.bgmSlider.value = float.Parse(words[++i]);
        else if (words[i] == "se") Scenes.volume.seSlider.value = float.Parse(words[++i]);
        else if (Enum.TryParse(words[i], out KeyCode key)) keys.Add(key);
    }
    Host.Press(keys.ToArray());
    if (keys.Contains(KeyCode.Return))
    {
        if (Scenes.startButton) Scenes.startButton.SceneLoad();
        else if (Scenes.ui.gameOverWindow.activeSelf) Scenes.playAgain.SceneLoad();
    }
    for (int frame = 0; frame < 50; frame++)
    {
        if (Scenes.story != story)
        {
            story = Scenes.story;
            storyFrame = 0;
        }
        if (story)
            foreach (var e in events.Where(e => e.second * 50 == storyFrame)) story.gameObject.SendMessage(e.method, e.value);
        storyFrame++;
        Host.Frame();
    }
    second++;
    if (!Scenes.story)
    {
        Console.WriteLine($"{second,3}s menu | bgm {Scenes.volume.bgmSlider.value} | se {Scenes.volume.seSlider.value}");
        continue;
    }
    var p = Scenes.player;
    int monsters = Host.Scene.Count(o => o.activeSelf && (o.tag == "Monster" || o.tag == "MonsterRed" || o.tag == "MonsterYellow"));
    Console.WriteLine($"{second,3}s game | score {Scenes.ui.text.text} | cats {p.box.Count} | big cat {p.bigCatType} | at {p.transform.position} | monsters {monsters}"
        + (Scenes.ui.gameOverWindow.activeSelf ? " | " + Scenes.ui.finalText.text : ""));
}
