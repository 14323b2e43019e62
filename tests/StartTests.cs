using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start through the host's scenes: a new game, and a saved game loaded again.
public class StartTests : GameTest
{
    [Fact]
    public void NewGameStartsAndTicks()
    {
        GameManager GM = NewGame("newbie");

        Assert.NotNull(GM);
        Assert.Null(DataStorage.Save);
        Assert.Equal("newbie", GM.player.username);
        float gameTime = GM.player.gameTime;
        double resources = GM.player.GetResource(ResourceType.mullets).amount;

        // as the first hint asks: pick the first map and explore it
        GM.mapSelectionMgr.mapNode.SelectMap((int)MapType.overworld);
        GM.adventureMgr.ExploreMapButtonClick();
        Program.Play(GM, 180f);

        Assert.True(GM.gameIsRunning);
        Assert.True(GM.player.gameTime >= gameTime + 179f);
        Assert.True(GM.player.GetResource(ResourceType.mullets).amount > resources);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UsernameIsOneSaveFolder()
    {
        // a slash in the name does not put the saves into another player's folder ("AC")
        GameManager GM = NewGame("AC/DC");
        GM.SaveGame(1);

        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "AC")));
        Assert.True(File.Exists(Path.Combine(Program.SaveFolder(GM.player.username), "ATI_save_1.sav")));
    }

    [Fact]
    public void SavedGameLoadsWithTheSamePlayer()
    {
        GameManager GM = NewGame("saver");
        GM.mapSelectionMgr.mapNode.SelectMap((int)MapType.overworld);
        GM.adventureMgr.ExploreMapButtonClick();
        Program.Play(GM, 5f);
        // a clicked roamer gives the heroes a buff for a while
        GM.adventureMgr.roamer.StartRoamer(RoamerType.combatRewards);
        GM.adventureMgr.roamer.ClickRoamer();
        GM.SaveGame(1);
        string heroName = GM.player.heroes[0].name;
        float gameTime = GM.player.gameTime;

        GameManager loaded = Program.StartGame("saver");

        Assert.NotNull(DataStorage.Save);
        Assert.Same(DataStorage.Save.player, loaded.player);
        Assert.Equal("saver", loaded.player.username);
        Assert.Equal(heroName, loaded.player.heroes[0].name);
        Assert.True(loaded.player.gameTime >= gameTime);
        Assert.True(loaded.gameIsRunning);

        // the saved buff is shown in a box with its tooltip, until it runs out
        Program.Play(loaded, 1f);
        Transform buffs = loaded.adventureMgr.heroGlobalBuffBoxHolder.transform;
        BuffBox box = buffs.GetComponentInChildren<BuffBox>();
        Assert.NotEqual("", box.buffText.text);
        Assert.StartsWith(box.buffText.text, loaded.tooltipPopup.tooltips[box.buffImage.name]);
        Program.Play(loaded, 300f);
        Assert.Null(buffs.GetComponentInChildren<BuffBox>());
        Assert.Empty(Engine.Exceptions);
    }
}
