/*
 * Checks the score text and saved best score, the game-over window two seconds after death, the
 * menu sliders that save volumes to PlayerPrefs and the volumes that sound then plays at, and two
 * small behaviours.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UITests
{
    [Fact]
    public void TheScoreFollowsAndTheGameOverWindowOpensTwoSecondsAfterDeathWithTheBestScoreSaved()
    {
        var player = Game.Load();
        // A best score of 0 makes 40 the new best, which is saved.
        UIManagement.bestScore = 0;
        UIManagement.score = 40;
        Host.Frame();
        Assert.Equal("40", Scenes.ui.text.text);
        Assert.Equal(40, PlayerPrefs.GetInt("BestScore"));

        player.gameover = true;
        Host.Run(1.9f);
        Assert.False(Scenes.ui.gameOverWindow.activeSelf);
        Host.Run(0.2f);
        Assert.True(Scenes.ui.gameOverWindow.activeSelf);
        Assert.False(Scenes.ui.gameWindow.activeSelf);
        Assert.Equal("最终得分：40", Scenes.ui.finalText.text);
    }

    [Fact]
    public void TheMenuSlidersSetTheVolumesThatTheGameStartedFromTheMenuPlaysAt()
    {
        Host.Clear();
        Scenes.Install();
        // Set before the menu scene loads, so its slider starts from it.
        PlayerPrefs.SetFloat("BgmVolume", 0.3f);
        SceneManager.LoadScene(0);
        Host.Run(0.04f);
        Assert.Equal(0.3f, Scenes.volume.bgmSlider.value);
        Scenes.volume.seSlider.value = 0.4f;
        Host.Frame();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("SeVolume"));

        var sound = new StringWriter();
        var stdout = System.Console.Out;
        // Sounds are read from console output, so it is captured here and restored before the
        // asserts.
        System.Console.SetOut(sound);
        Scenes.startButton.SceneLoad();
        Host.Run(0.04f);
        Game.Cat(1);
        Host.Frame();
        System.Console.SetOut(stdout);
        Assert.Contains("♪ bgm (loop) at volume 0.3", sound.ToString());
        Assert.Contains("♪ eatCatSE at volume 0.4", sound.ToString());
    }

    [Fact]
    public void SelfRotationTurnsItsObjectAndTestFollowsTheMouse()
    {
        Game.Load();
        var spinner = new GameObject("Spinner").AddComponent<SelfRotation>();
        spinner.speed = 90;
        var follower = new GameObject("Follower").AddComponent<Test>();
        follower.i = 10;
        follower.j = 20;
        Host.Click(new Vector3(200, 450, 0));
        Host.Run(1);
        // 90 degrees a second for 1 s turns the forward axis to +x.
        Game.Near(new Vector3(1, 0, 0), spinner.transform.rotation * new Vector3(0, 0, 1));
        Game.Near(new Vector3(2.5f, 15, 0), follower.transform.localPosition);
    }
}
