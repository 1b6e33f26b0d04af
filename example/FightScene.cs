/*
 * Builds the fight scene in code: it creates the camera, ground, player and boss plus a summoner
 * template and two bullet templates, fills private serialized fields through reflection, then
 * hands the four live objects to Engine.Play, which sends each one Awake. All wiring happens
 * before Engine.Play, so Awake already sees every reference. The templates and the child points
 * are never passed to Engine.Play, so they get no frames and no collisions and are only held as
 * references.
 */
using System.Reflection;
using UnityEngine;

// A cena da luta como o arquivo de cena do Unity a guardaria, montada em código
public static class FightScene
{
    public static void Build()
    {
        // Arte que falta: sprites em branco
        Sprite normal = new Sprite { name = "normal" }, attack = new Sprite { name = "attack" }, summoner = new Sprite { name = "summoner" };

        GameObject camera = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        camera.AddComponent<Camera>().orthographicSize = 10;
        camController framing = camera.AddComponent<camController>();

        GameObject ground = Make("Ground", "Untagged", new Vector3(0, -6, 0));
        // Layer 6 is the only bit in the groundLayer mask (1 << 6 = 64), and no other object here
        // uses that layer, so only the ground can answer the ground check.
        ground.layer = 6;
        // With no Rigidbody2D the ground is a fixed solid whose top is at -6 + 2 / 2 = -5. That is
        // exactly the bottom of the player's 2-high box centred at -4, so the player starts out
        // resting on it.
        Box(ground, 60, 2, false);

        GameObject player = Make("Player", "Player", new Vector3(-10, -4, 0));
        player.transform.localScale = new Vector3(10, 10, 1);
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 2, false);
        player.AddComponent<SpriteRenderer>();
        PlayerController playerController = player.AddComponent<PlayerController>();

        GameObject boss = Make("Boss", "Boss", new Vector3(10, 0, 0));
        Box(boss, 3, 3, false);
        boss.AddComponent<SpriteRenderer>().sprite = normal;
        boss.AddComponent<Enemy>();
        BossController bossController = boss.AddComponent<BossController>();

        GameObject summonerPrefab = Make("Summoner", "Enemy", new Vector3());
        Box(summonerPrefab, 1, 1, false);
        summonerPrefab.AddComponent<SpriteRenderer>();
        summonerPrefab.AddComponent<Summoner>();

        // Local (0, -1) puts the ground check one unit below the player's centre, at the bottom
        // edge of its box, because the parent's scale of 10 is not applied to child offsets.
        Set(playerController, "groundCheck", Child(player, 0, -1));
        Set(playerController, "groundLayer", new LayerMask { value = 1 << 6 });
        Set(playerController, "bulletPrefab", BulletPrefab("Bullet"));
        Set(playerController, "firePoint", Child(player, 1, 0));
        Set(playerController, "bossTransform", boss.transform);
        Set(bossController, "player", player.transform);
        Set(bossController, "bulletPrefab", BulletPrefab("Untagged")); // sem tag, não acerta o próprio boss
        Set(bossController, "summonerPrefab", summonerPrefab);
        Set(bossController, "firePoint", Child(boss, 0, 0));
        // The sprites carry only names, which Program.Screen prints and the tests compare.
        Set(bossController, "normalSprite", normal);
        Set(bossController, "attackSprite", attack);
        Set(bossController, "summonerSprite", summoner);
        framing.player = player.transform;
        framing.boss = boss.transform;

        Engine.Play(camera, ground, player, boss);
    }

    private static GameObject Make(string name, string tag, Vector3 position)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = position;
        return o;
    }

    private static void Box(GameObject o, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
    }

    private static Transform Child(GameObject parent, float x, float y)
    {
        Transform child = new GameObject(parent.name + " ponto").transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y, 0);
        return child;
    }

    private static GameObject BulletPrefab(string tag)
    {
        GameObject bullet = Make("Bullet", tag, new Vector3());
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        // As a trigger, the bullet is never pushed out of solids and reports OnTriggerEnter2D. A
        // gravity scale of 0 keeps the physics step from changing its velocity.
        Box(bullet, 0.5f, 0.5f, true);
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Bullet>();
        return bullet;
    }

    // Campos serializados privados, como o carregador do Unity os põe
    private static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
