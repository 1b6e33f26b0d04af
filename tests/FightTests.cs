/*
 * Plays the example scene through Program.Play, as the host does, then keeps stepping frames with
 * Until, adding clicks in chosen frames and reading private life fields by reflection. Every
 * Program.Play restarts from frame 0 with the same random seed, so frame numbers and the boss's
 * choices repeat from run to run, and the asserted times depend on that. Frame n is played at n /
 * 50 seconds, so frame 250 is at 5.00 s.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// O stand-in é estado estático: um teste por vez
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada teste joga a cena do exemplo pelo Program, como o host faz, e segue quadro a quadro quando precisa
public class FightTests
{
    private static Transform Of(string tag) => Program.Find(tag)?.transform;

    /// <summary>
    /// Works on any script with a private float field named life; the tests use it on Enemy and on
    /// PlayerController.
    /// </summary>
    private static float Life(Component script) => (float)script.GetType().GetField("life", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

    private static int PlayerBullets() => Engine.Components<Bullet>().Count(b => b.isPlayerBullet);

    /// <summary>
    /// The callback runs before each frame, so a click it adds is read in that same frame. The loop
    /// stops as soon as time reaches the given seconds, leaving that frame unplayed.
    /// </summary>
    private static void Until(float seconds, Action eachFrame = null)
    {
        while (Engine.time < seconds)
        {
            eachFrame?.Invoke();
            Engine.Frame();
        }
    }

    // Clica no ponto da tela que mostra este ponto do mundo
    private static void Click(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 offset = world - camera.transform.position;
        // Inverts Camera.ScreenToWorldPoint: the camera's centre gives (960, 540), and a point a
        // full half-width (size × aspect) to its right gives x = 1920.
        Input.mousePosition = new Vector3((offset.x / (2 * camera.orthographicSize * camera.aspect) + 0.5f) * 1920, (offset.y / (2 * camera.orthographicSize) + 0.5f) * 1080, 0);
        Input.pressed.Add("Mouse0");
    }

    // O que o jogo escreve enquanto joga
    private static string Output(Action play)
    {
        var output = new StringWriter();
        // Debug.Log writes to Console, so this captures the game's messages.
        Console.SetOut(output);
        play();
        return output.ToString();
    }

    [Fact]
    public void PlayerMovesJumpsOnlyFromTheGroundAndFacesTheBoss()
    {
        Program.Play("0 Horizontal 1", "1 Horizontal 0");
        Assert.Equal(-5f, Of("Player").position.x, 0.2f);
        // The value is exactly -4 because the push out of the ground sets the centre to -6 + (2 +
        // 2) / 2.
        Assert.Equal(-4f, Of("Player").position.y);

        Program.Play("0 Jump", "1 Jump");
        Assert.True(Of("Player").position.y > 0);
        Until(2.2f); // o segundo pulo foi no ar e não conta
        Assert.Equal(-4f, Of("Player").position.y);

        Program.Play("0 Horizontal 1", "5 Horizontal 0");
        Assert.True(Of("Player").position.x > Of("Boss").position.x);
        Assert.Equal(-10f, Of("Player").localScale.x);
    }

    [Fact]
    public void ClicksInTheWindowShootThenNoneUntilTheCooldownEnds()
    {
        Program.Play("0 Horizontal 0");
        Vector3 below = Of("Player").position + new Vector3(10, -2.7f, 0); // abaixo do boss, dentro da vista
        Until(1.6f, () =>
        {
            // Frames 5, 25 and 75 are at 0.1, 0.5 and 1.5 s, and the expected count of two means
            // one of these clicks fires no bullet.
            if (Engine.frame is 5 or 25 or 75)
            {
                Click(below);
            }
        });
        Assert.Equal(2, PlayerBullets());
        Until(6.22f, () =>
        {
            // Frames 250 and 310 are at 5.0 and 6.2 s, more than three seconds after the earlier
            // clicks, so only bullets from these clicks can be counted.
            if (Engine.frame is 250 or 310)
            {
                Click(below);
            }
        });
        Assert.Equal(1, PlayerBullets());
    }

    [Fact]
    public void BossWandersInsideItsBoundsFacesThePlayerAndAttacks()
    {
        Program.Play("0 Horizontal 0");
        var sprites = new List<string>();
        bool bossBullets = false, summoners = false;
        Until(45, () =>
        {
            Transform boss = Of("Boss"), player = Of("Player");
            Assert.InRange(boss.position.x, -21f, 21f);
            Assert.InRange(boss.position.y, -4.5f, 9f);
            if (Math.Abs(player.position.x - boss.position.x) > 1)
            {
                Assert.Equal(player.position.x > boss.position.x ? 10f : -10f, boss.localScale.x);
            }
            string sprite = boss.GetComponent<SpriteRenderer>().sprite.name;
            // Only changes are recorded, so the list gives the order of the sprite states, not how
            // long each lasted.
            if (sprites.LastOrDefault() != sprite)
            {
                sprites.Add(sprite);
            }
            bossBullets |= Engine.Components<Bullet>().Any(b => !b.isPlayerBullet);
            summoners |= Engine.Components<Summoner>().Count > 0;
        });
        // Aura, invocação, quatro tiros, teleportes: cada ataque volta ao sprite normal
        Assert.Equal("normal attack normal summoner normal attack normal attack", string.Join(" ", sprites));
        Assert.True(bossBullets && summoners);
    }

    [Fact]
    public void PlayerBulletsHitTheBossFifteenEachUntilItDies()
    {
        Program.Play("14.1 Horizontal 0"); // o boss para durante a aura, longe do jogador
        Enemy enemy = Of("Boss").GetComponent<Enemy>();
        // The click stays in Input.pressed until the next frame played, which is the first frame
        // of Until(14.56f).
        Click(Of("Boss").position);
        Until(14.56f);
        Until(15.3f, () =>
        {
            // The frames from 14.56 to 14.98 s add 22 clicks. The first shot alone makes 100 - 15
            // = 85, and all 22 later bullets are still in flight at 15.3 s.
            if (Engine.time < 15)
            {
                Click(Of("Boss").position);
            }
        });
        Assert.Equal(85f, Life(enemy));
        Assert.Equal(22, PlayerBullets()); // o primeiro tiro acertou e se foi
        string output = Output(() => Until(17));
        Assert.Contains("GANHOU!!!", output);
        Assert.Null(Of("Boss"));
    }

    [Fact]
    public void BossBulletsAuraAndSummonersHurtThePlayerWhoDiesAndTheFightStartsAgain()
    {
        Program.Play("10 Horizontal 1", "13 Horizontal 0"); // para perto do boss antes da aura
        PlayerController player = Of("Player").GetComponent<PlayerController>();
        Until(17.5f);
        // Life starts at 50, as the restart below shows, so each touch costs 5: 50 - 6 × 5 = 20.
        Assert.Equal(20f, Life(player)); // seis toques da aura
        Until(28);
        Assert.Equal(10f, Life(player)); // um summoner
        string output = Output(() => Until(29.5f));
        Assert.Contains("PERDEU!!!", output);
        // The scene has reloaded, so a new PlayerController is fetched, since the old one belongs
        // to a destroyed object.
        Assert.Equal(50f, Life(Of("Player").GetComponent<PlayerController>()));
        Assert.Empty(Engine.Components<Summoner>());
        Until(39);
        // 50 - 4 × 5 = 30, so each boss bullet costs 5.
        Assert.Equal(30f, Life(Of("Player").GetComponent<PlayerController>())); // quatro tiros do boss
        Assert.Equal(100f, Life(Of("Boss").GetComponent<Enemy>())); // que não ferem o próprio boss
    }

    [Fact]
    public void SummonersGoAfterThreePlayerBulletsOrTenSeconds()
    {
        Program.Play("22.1 Horizontal 0"); // a primeira invocação começou
        Summoner shot = Engine.Components<Summoner>().Single();
        Until(24.5f, () =>
        {
            // Frames 1106, 1107 and 1150 are at 22.12, 22.14 and 23.00 s.
            if (Engine.frame is 1106 or 1107 or 1150)
            {
                Click(shot.transform.position);
            }
        });
        Assert.True(shot); // dois tiros não bastam
        Until(25);
        Assert.False(shot);
        Assert.Equal(0, PlayerBullets());
        Summoner untouched = Engine.Components<Summoner>()[0]; // invocado em 23.08
        Until(33);
        Assert.True(untouched);
        // Summoned at 23.08 s, it is expected to go ten seconds later, at 33.08, between these two
        // checks.
        Until(33.2f);
        Assert.False(untouched);
    }

    [Fact]
    public void BulletsGoWhenTheyLeaveTheViewOrAfterThreeSeconds()
    {
        Program.Play("0 Horizontal 0");
        Click(Of("Player").position + new Vector3(1, 10, 0));
        Until(1);
        Assert.Equal(1, PlayerBullets());
        Until(1.5f);
        Assert.Equal(0, PlayerBullets()); // saiu por cima

        Program.Play("0 Horizontal -1", "3.8 Horizontal 0"); // longe do boss, a vista cresce
        Click(Of("Player").position + new Vector3(10, -2.7f, 0));
        // The click was read in the frame at 3.82 s. The bullet is still there when time reaches
        // 6.82 and is gone once that frame plays, 150 frames (three seconds) after the shot.
        Until(6.82f);
        Assert.Equal(1, PlayerBullets());
        Until(6.84f);
        Assert.Equal(0, PlayerBullets());
    }

    [Fact]
    public void CameraEasesToTheMidpointAndSizesToTheDistance()
    {
        Program.Play("0 Horizontal 0");
        // One frame was played. The midpoint of the player (y -4) and the boss (y 0) is at -2, and
        // an eighth of the way from 0 to -2 is -0.25.
        Assert.Equal(-0.25f, Of("MainCamera").position.y, 0.01f); // um oitavo do caminho por quadro
        Program.Play("0 Horizontal -1", "3.8 Horizontal 0", "4.5 Horizontal 0");
        Vector3 player = Of("Player").position, boss = Of("Boss").position, middle = (player + boss) / 2;
        Assert.Equal(middle.x, Of("MainCamera").position.x, 0.5f);
        Assert.Equal(middle.y, Of("MainCamera").position.y, 0.5f);
        Assert.Equal(Vector3.Distance(player, boss) / 2, Camera.main.orthographicSize, 0.01f);
        Assert.True(Camera.main.orthographicSize > 10);
    }

    [Fact]
    public void EscapeQuits()
    {
        Program.Play("0.5 Escape", "3 Horizontal 0");
        Assert.True(Engine.quit);
        // Escape is read in frame 25, at 0.50 s, and the loop stops after that frame, leaving
        // frame 26 at 0.52.
        Assert.Equal(0.52f, Engine.time);
    }
}
