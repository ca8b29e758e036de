/*
 * Plays the Game scene through the static Play helpers. Load takes a scene name and an optional
 * string of Key=value save settings. Do and HoldUntil feed input steps, and Get, At, Count, Find,
 * Save, Hearts and the HUD properties read back the result by object name or save key. Expected
 * positions, counts and step numbers depend on where the scene places each object relative to the
 * player's start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>The Game scene's jobs, played from its start: the player at (0, 0), see the README's layout.</summary>
public class GameTests
{
    [Fact]
    public void NewRunWritesAFreshSaveAndDrawsTheHud()
    {
        Load("Game", "Level=1 Hitpoint=9 Gold=9 Axe=1");
        // A new run ignores the seeded 9s and the Axe=1 and writes fresh values, so no axe icon is
        // drawn either.
        Assert.Equal(new[] { 4, 0, 1, 0, 0, 0, 1, 0 }, saveKeys.Select(Save));
        // HeartIcons pairs full and half icons at two hit points per full icon: the starting 4
        // gives (2, 0), and 15 would give (7, 1).
        Assert.Equal((2, 0), HeartIcons);
        Assert.Equal("x 0", GoldText);
        Assert.Equal(0, Count("Meele_Axe_Interface(Clone)"));
    }

    [Fact]
    public void ArrowKeysMoveThePlayerWithItsSpritesWalkSoundAndCamera()
    {
        Load("Game");
        string sounds = Sounds(() => Do("RightArrow x8"));
        Assert.Equal(5, Get<Rigidbody2D>("Player").velocity.x);
        Assert.Equal(0.7f, At("Player").x, 3);
        Assert.Equal("playerImage2", Get<SpriteRenderer>("Player").sprite.name);
        Assert.Contains("sound walksound", sounds);
        // The camera copies the player's x and keeps its z at -10, so it stays behind the 2D
        // plane.
        Assert.Equal(At("Player").x, At("Main Camera").x);
        Assert.Equal(-10, At("Main Camera").z);
    }

    [Fact]
    public void GoldAddsOneToTheGoldText()
    {
        Load("Game");
        Do("RightArrow x20");
        Assert.Equal("x 1", GoldText);
        // One Gold clone is still left further along, so only the touched pickup is removed.
        Assert.Equal(1, Count("Gold(Clone)"));
    }

    [Fact]
    public void HeartsAddHitPointsAndRedrawTheIcons()
    {
        Load("Game");
        Do("RightArrow x40");
        // The first heart lifts 4 hit points to 5, shown as (2, 1). The second lifts 5 to 7, shown
        // as (3, 1).
        Assert.Equal((2, 1), HeartIcons);
        Do("RightArrow x10");
        Assert.Equal((3, 1), HeartIcons);
    }

    [Fact]
    public void HitPointsStopAtSixteen()
    {
        Load("Game", "Level=2 Hitpoint=15");
        Assert.Equal((7, 1), HeartIcons);
        Do("RightArrow x80");
        // The hearts along eighty steps would pass 16 from 15, yet the icons stop at (8, 0), which
        // is 16.
        Assert.Equal((8, 0), HeartIcons);
    }

    [Fact]
    public void CivilianSellsHeartsForGold()
    {
        Load("Game", "Level=2 Gold=7 Hitpoint=2");
        var civilian = Get<CivilianController>("Civilian(Clone)");
        // Reading the price and the heart count from the civilian keeps the test valid whatever
        // values it was given.
        int hearts = civilian.heart, price = civilian.gold;
        Assert.Equal($"Selling {hearts} hearts for {price} gold", Get<UnityEngine.UI.Text>("CivilianText").text);
        Do("LeftArrow x25");
        // The seeded 2 hit points grow by two per heart sold, and the seller is removed, leaving
        // one of the two Civilian clones.
        Assert.Equal(2 + 2 * hearts, Hearts);
        Assert.Equal("x " + (7 - price), GoldText);
        Assert.Equal(1, Count("Civilian(Clone)"));
    }

    [Fact]
    public void CivilianAskingMoreThanThePlayersGoldSellsNothing()
    {
        Load("Game");
        // With the default 0 gold under the asking price, no sale happens and both civilians stay.
        Do("LeftArrow x25");
        Assert.Equal(4, Hearts);
        Assert.Equal("x 0", GoldText);
        Assert.Equal(2, Count("Civilian(Clone)"));
    }

    [Fact]
    public void FirstAxeShowsItsMessageAndIcon()
    {
        Load("Game");
        Do("UpArrow x18");
        Assert.Equal("Press Space to attack!", PopText);
        Assert.Equal(1, Count("Meele_Axe_Interface(Clone)"));
    }

    [Fact]
    public void FurtherGearCopiesGiveTwoGoldAndNoSecondSpeedUp()
    {
        Load("Game");
        Do("UpArrow x80");
        Assert.Equal("x 6", GoldText);
        // A y velocity of 6 instead of 5 shows the speed-up applied once, though several copies
        // were walked over.
        Assert.Equal(6, Get<Rigidbody2D>("Player").velocity.y);
        Assert.EndsWith("_Gun", Get<SpriteRenderer>("Player").sprite.name);
    }

    [Fact]
    public void AxeSwingHurtsAndStunsAnEnemyAndBreaksARock()
    {
        Load("Game", "Level=2 Axe=1");
        // Walking stops within 1.9 units so the swing can reach the enemy.
        HoldUntil("RightArrow", () => Distance("Player", "Enemy(Clone)") < 1.9f);
        var enemy = Get<EnemyController>("Enemy(Clone)");
        string sounds = Sounds(() => Do("Space"));
        // One empty step lets the spawned swing touch the enemy and the rock before the checks.
        Do("");
        Assert.Contains("sound meleesound", sounds);
        Assert.Equal(1, Count("Attack_Melee_Axe(Clone)"));
        // The axe takes 10 of the level-2 enemy's 30 hit points.
        Assert.Equal(30 - 10, enemy.hitPoint);
        Assert.Equal(0, Count("Rock(Clone)"));
        var stunnedAt = At("Enemy(Clone)");
        Do(" x20");
        // An unchanged position over twenty idle steps shows the stun.
        Assert.Equal(stunnedAt, At("Enemy(Clone)"));
    }

    [Theory]
    [InlineData("Space", "I don't have any melee weapon!")]
    [InlineData("Mouse0", "I don't have any gun!")]
    public void AttackWithoutTheWeaponShowsAMessageForTwoSeconds(string key, string message)
    {
        Load("Game");
        Do(key);
        // The step counts fit fifty steps a second: the message is still shown after 95 more steps
        // and gone by 105, around the two-second mark.
        Assert.Equal(message, PopText);
        Do(" x95");
        Assert.Equal(message, PopText);
        Do(" x10");
        Assert.Null(PopText);
    }

    [Fact]
    public void SecondSwingWaitsForTheCooldown()
    {
        Load("Game", "Level=2 Axe=1");
        Do("Space");
        Do("");
        Do("Space");
        Assert.Equal(1, Count("Attack_Melee_Axe(Clone)"));
        Do(" x80");
        Do("Space");
        // After eighty idle steps a press still leaves a single swing object.
        Assert.Equal(1, Count("Attack_Melee_Axe(Clone)"));
    }

    [Fact]
    public void HeldMouseButtonFiresShotsAtTheCursorUntilTheEnemyIsDestroyed()
    {
        Load("Game", "Level=2 Gun=1");
        Do("mouse 700 300");
        Do("Mouse0 x20");
        // Twenty held steps give two shots, then 70 idle steps let them land at 5 damage each: 30
        // - 10 = 20.
        Assert.Equal(2, Count("PlayerBullet(Clone)"));
        Do(" x70");
        Assert.Equal(30 - 2 * 5, Get<EnemyController>("Enemy(Clone)").hitPoint);
        // Four more shots at 5 damage each remove the remaining 20.
        Do("Mouse0 x40");
        Do(" x70");
        Assert.Equal(0, Count("Enemy(Clone)"));
    }

    [Fact]
    public void CheatCodeGivesFullHitPointsAndAllGear()
    {
        Load("Game");
        Do("J T N");
        Assert.Equal(16, Hearts);
        foreach (var icon in new[] { "Meele_Axe_Interface", "Gun_AK_Interface", "SupplyItem_GrandpasBoots_Interface" })
            Assert.Equal(1, Count(icon + "(Clone)"));
    }

    [Fact]
    public void EnemiesScaleWithTheLevelAndChaseOnlyANearPlayer()
    {
        Load("Game", "Level=3");
        // Level 3 gives the enemy 40, against 30 at level 2, and the boss 70.
        Assert.Equal(40, Get<EnemyController>("Enemy(Clone)").hitPoint);
        Assert.Equal(70, Get<EnemyController>("Boss(Clone)").hitPoint);
        Do("RightArrow x80");
        // Eighty steps leave the enemy at its start x of 13. It only moves toward the player once
        // the player is near.
        Assert.Equal(13, At("Enemy(Clone)").x);
        Do("RightArrow x20");
        Assert.True(At("Enemy(Clone)").x < 13);
    }

    [Fact]
    public void EnemyShotHomesOnThePlayerAndCostsBulletDamage()
    {
        Load("Game");
        Do("RightArrow x10");
        HoldUntil("DownArrow", () => Count("EnemyBullet(Clone)") == 0);
        // The one homing shot takes the starting 4 hit points down to 3.
        Assert.Equal(3, Hearts);
    }

    [Fact]
    public void EnemyShotEndsAfterThreeSecondsOrOnAPlayerShotThatBlocks()
    {
        Load("Game");
        Do(" x140");
        // The shot is still alive after 140 idle steps and gone by 155, which brackets three
        // seconds.
        Assert.Equal(1, Count("EnemyBullet(Clone)"));
        Do(" x15");
        Assert.Equal(0, Count("EnemyBullet(Clone)"));
        // This bullet object is taken from the first load and changed after later reloads, so it
        // outlives each load. It is set back to false after every round.
        var shot = Get<PlayerController>("Player").playerbullet.GetComponent<PlayerBulletController>();
        foreach (var (notBlockBullet, left) in new[] { (false, 0), (true, 1) })
        {
            Load("Game", "Level=2 Gun=1");
            shot.notBlockBullet = notBlockBullet;
            Do("mouse 400 0");
            Do("Mouse0 x100");
            shot.notBlockBullet = false;
            // With blocking on, the player's shots leave no enemy shot. With notBlockBullet set,
            // one enemy shot survives.
            Assert.Equal(left, Count("EnemyBullet(Clone)"));
        }
        Load("Menu");
        new GameObject("Lone enemy").AddComponent<EnemyController>().hitPoint = 20;
        new GameObject("Lone shot").AddComponent<Bullet>();
        Do(" x151");
        // Outside the Game scene, a lone Bullet still expires on its own, while an enemy with no
        // player near stays.
        Assert.Equal((1, 0), (Count("Lone enemy"), Count("Lone shot")));
    }

    [Fact]
    public void EnemyContactLetsThePlayerEscapeThroughLayerNineOnceInACooldown()
    {
        Load("Game");
        HoldUntil("RightArrow", () => Find("Player").layer == 13);
        // The written sums read as the starting 4, plus 6 from pickups on the way, minus one per
        // contact.
        Assert.Equal(4 + 6 - 1, Hearts);
        var enemyAt = At("Enemy(Clone)");
        Do(" x21");
        Assert.Equal(8, Find("Player").layer);
        Assert.Equal(4 + 6 - 2, Hearts);
        Assert.Equal(enemyAt, At("Enemy(Clone)"));
    }

    [Fact]
    public void PortalSavesTheRunAndReloadsTheNextLevel()
    {
        Load("Game");
        Do("J T N");
        HoldUntil("LeftArrow", () => Save("Level") == 2);
        // The portal saves the cheat's full 16 hit points and all three gear flags before the next
        // level loads.
        Assert.Equal(new[] { 16, 0, 1, 1, 1 }, new[] { "Hitpoint", "Gold", "Axe", "Gun", "Boot" }.Select(Save));
        Do("");
        Assert.Equal(0, At("Player").x);
        Assert.Equal(16, Hearts);
        Assert.Equal(30, Get<EnemyController>("Enemy(Clone)").hitPoint);
        Do("RightArrow x2");
        // The saved boots carry the faster speed of 6 into the new level.
        Assert.Equal(6, Get<Rigidbody2D>("Player").velocity.x);
    }

    [Theory]
    [InlineData(3, 2, 3)]
    [InlineData(2, 5, 5)]
    public void DeathKeepsTheBestLevelWipesTheRunAndLoadsGameOver(int level, int highscore, int kept)
    {
        Load("Game", $"Level={level} Highscore={highscore} Hitpoint=1");
        HoldUntil("DownArrow", () => SceneManager.GetActiveScene().name == "GameOver");
        // The larger of the level reached and the old highscore is kept: 3 beats 2, while 5 stays
        // over 2.
        Assert.Equal(kept, Save("Highscore"));
        Assert.Equal(-1, Save("Level"));
        Assert.Equal(-1, Save("Hitpoint"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Load("Game");
        Do("Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("OptionMenu"));
        Do("RightArrow x5");
        // With timeScale at 0, held arrows do not move the player.
        Assert.Equal(0, At("Player").x);
        Do("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("OptionMenu"));
    }

    [Fact]
    public void QuitWipesTheRunButKeepsSoundAndHighscore()
    {
        Load("Game", "Highscore=4");
        Do("quit");
        // Six run keys read -1, while the sound value 1 and the seeded highscore 4 stay.
        Assert.Equal(new[] { -1, -1, -1, -1, -1, -1, 1, 4 }, saveKeys.Select(Save));
    }

    [Fact]
    public void PickupsSpinFortyFiveDegreesASecond()
    {
        Load("Game");
        Do(" x49");
        Vector3 up = Find("Gold(Clone)").transform.rotation * new Vector3(0, 1, 0);
        // A 45-degree turn about z moves the up vector to x = -sin 45° = -√0.5. About one second
        // of steps gives that angle.
        Assert.Equal(-Math.Sqrt(0.5), up.x, 3);
    }
}
