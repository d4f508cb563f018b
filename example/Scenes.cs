/*
 * Builds the two scenes by creating root objects and their children through Make and filling the
 * game scripts' public fields with them. Start registers each builder under its scene name and
 * requests Menu, and every later scene change runs the matching builder at the end of a frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The "Menu" and "Game" scenes, built in code where Unity would load its scene files.
public static class Scenes
{
    public static void Start()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", BuildGame);
        SceneManager.LoadScene("Menu");
        // The first step builds Menu at frame end and sends Awake and OnEnable; the second runs
        // Start and Update on its scripts.
        Engine.Step();
        Engine.Step();
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        // The implicit bool of Object treats a missing or destroyed parent as none, leaving the
        // object a root; while a builder runs, SetActive does not wake scripts, since
        // Engine.Refresh waits until the whole scene is built.
        g.transform.parent = parent ? parent.transform : null;
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static void BuildMenu()
    {
        var ads = Make("AdsManager", null).AddComponent<AdsManager>();
        // AdsTests expect the service to start with this game id in test mode.
        ads.UnityAdsIds = "1234567";
        ads.isTestModeOn = true;
        var canvas = Make("Canvas", null);
        var menu = canvas.AddComponent<Menu>();
        menu.Weapons = new GameObject[3];
        menu.Selector = new GameObject[3];
        menu.MenuWeapon = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            menu.Weapons[i] = Make("WeaponButton" + i, canvas);
            Make("Selector", menu.Weapons[i]);
            menu.MenuWeapon[i] = Make("Weapon" + i, canvas);
        }
        // One price per weapon, in the same order as Weapons and MenuWeapon.
        menu.weaponcash = new[] { 0, 100, 200 };
        menu.Select = Make("Select", canvas);
        menu.buy = Make("Buy", canvas, active: false);
        // The Price text sits inside PriceTag, so hiding the tag hides the price too.
        menu.cash = Make("Price", Make("PriceTag", canvas, active: false)).AddComponent<Text>();
        menu.GameCash = Make("GameCash", canvas).AddComponent<Text>();
        menu.Loading = Make("Loading", canvas, active: false);
    }

    static void BuildGame()
    {
        var canvas = Make("Canvas", null);
        canvas.AddComponent<scaler_>();
        var game = Make("Gameplay", null).AddComponent<gameplay>();
        game.l1 = Make("Level", canvas).AddComponent<Text>();
        game.l2 = Make("NextLevel", canvas).AddComponent<Text>();
        game.LoadLevel = Make("StageBar", canvas).AddComponent<Image>();
        game.Loading = Make("Loading", canvas, active: false);
        game.Fail = Make("Fail", canvas, active: false);
        game.Complete = Make("Complete", canvas, active: false);
        game.Splash = Make("Splash", canvas, active: false);
        var hit = new AudioClip { name = "hit" };
        game.weapon = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Blades start hidden at (0, -3), five units below the circles' centre; while frozen
            // in position the engine neither moves them nor tests their box for overlaps.
            var blade = Make("Blade" + i, null, 0, -3, false);
            var body = blade.AddComponent<Rigidbody2D>();
            body.mass = 50;
            body.constraints = RigidbodyConstraints2D.FreezePosition;
            blade.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
            var thrower = blade.AddComponent<BladeThrow>();
            thrower.hit = hit;
            thrower.audio = blade.AddComponent<AudioSource>();
            // All three blades share one hit clip and report to the same gameplay script.
            thrower.game = game;
            game.weapon[i] = blade;
        }
        // Circles of one to three fruits on a rim of radius 2, turning at 30 to 60 degrees a second either way.
        game.Circles = new GameObject[10];
        for (int c = 0; c < 10; c++)
        {
            var circle = Make("Circle" + c, null, 0, 2, false);
            circle.AddComponent<FruitHolder>().game = game;
            var turn = circle.AddComponent<AnimationScript>();
            // Even circles turn with z +1 and odd ones with -1; speed cycles 30, 40, 50, 60 with c
            // % 4, so circle 5 turns at -40 degrees a second.
            turn.rotationAngle = new Vector3(0, 0, c % 2 == 0 ? 1 : -1);
            turn.rotationSpeed = 30 + 10 * (c % 4);
            for (int f = 0; f <= c % 3; f++)
            {
                // The first fruit sits at c × 40 degrees and the others split the rim evenly; with
                // integer division circle 5 has three fruits, at 200, 320 and 440 (that is 80)
                // degrees.
                var a = (c * 40 + f * 360 / (c % 3 + 1)) * System.Math.PI / 180;
                var fruit = Make("Fruit", circle, 2 * (float)System.Math.Cos(a), 2 * (float)System.Math.Sin(a));
                // Fruits have colliders but no Rigidbody2D, so only a moving blade's box is tested
                // against them.
                fruit.tag = "Fruit";
                fruit.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            }
            game.Circles[c] = circle;
        }
    }
}
