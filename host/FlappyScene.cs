using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "flappy" scene (Flappy Grenade) as the editor holds it. The game area uses screen pixels
/// (origin bottom left). From the code's numbers: gravity 9.81 x 640 = 6278 px/s2; a jump is
/// 100 x 1920 x 0.02 / mass = 1920 px/s with mass 2 (rises 294 px in 0.31 s; a tap every 0.61 s
/// holds the height); taps count only below y 1100; obstacles scroll at 2 x 192 = 384 px/s and
/// enter at x 1800 every 1.5 s (576 px apart; 4.7 s to pass x -10, so the pool of five suffices),
/// gap centre at 750 + [-400, 500). The 480 px gap holds one 320 px jump arc of the 80 px grenade
/// while the 160 px pipes pass (0.63 s), and even the highest gap is reached with taps below 1100.
/// The score trigger sits on the pipes' trailing edge; the ground's top is at y 100.
/// </summary>
public static class FlappyScene
{
    const float Gap = 480, PipeWidth = 160, PipeLength = 1600;
    // Prefabs are assets: made once, they survive scene loads.
    static GameObject obstaclePrefab, popupPrefab;

    public static void Build()
    {
        GameControl control = B.Go("GameControl").AddComponent<GameControl>();
        Transform canvas = MiniGame.Canvas();
        Transform game = B.Go("Game", canvas).transform;
        game.localPosition = new Vector3(-540, -960, 0);

        // Scrolls at half the obstacles' speed and jumps back once its left half has passed.
        GameObject background = B.Go("Background", game, typeof(Image), typeof(Rigidbody2D));
        background.GetComponent<Image>().sprite = Placeholders.Sprite("flappyBackground");
        background.GetComponent<Rigidbody2D>().isKinematic = true;
        background.AddComponent<FlappyBackgroundScroller>().scrollSpeed = 1;
        background.AddComponent<BackgroundRepeater>();
        ((RectTransform)background.transform).sizeDelta = new Vector2(9708, 1920);
        background.transform.localPosition = new Vector3(4854, 960, 0);

        GameObject obstacles = B.Go("Obstacles", game);
        obstacles.transform.localPosition = new Vector3(0, 750, 0);

        GameObject character = B.Go("Character", game, typeof(Image));
        character.GetComponent<Image>().sprite = Placeholders.Sprite("grenade");
        character.transform.localPosition = new Vector3(300, 960, 0);
        ((RectTransform)character.transform).sizeDelta = new Vector2(80, 80);
        Rigidbody2D body = character.AddComponent<Rigidbody2D>();
        body.mass = 2;
        body.simulated = false;
        character.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
        Animator animator = character.AddComponent<Animator>();
        animator.AddClip("fly", 1f, null, true);
        animator.AddClip("explosion", 1f);
        animator.defaultState = "fly";
        character.AddComponent<FlappyCharacter>();

        GameObject ground = B.Go("Ground", game, typeof(Image));
        ground.GetComponent<Image>().sprite = Placeholders.Sprite("flappyGround");
        ground.transform.localPosition = new Vector3(540, 50, 0);
        ((RectTransform)ground.transform).sizeDelta = new Vector2(1400, 100);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(1400, 100);

        Text score = MiniGame.Text("ScoreText", canvas, 0, 800, "SCORE: 0");
        GameObject overlay = MiniGame.StartOverlay(canvas, control, "FLAPPY GRENADE", "Tap to jump through the gaps");

        control.characterObject = character;
        if (obstaclePrefab == null) {
            obstaclePrefab = Obstacle();
            popupPrefab = MiniGame.EndPopup("FlappyEndPopup", typeof(FlappyEndPopup));
        }
        control.obstacleObject = obstaclePrefab;
        control.obstacleParent = obstacles.transform;
        control.startOverlay = overlay;
        control.scoreText = score;
        control.endGamePopup = popupPrefab;
    }

    /// <summary>The obstacle prefab: two solid pipes and the scoring trigger between them.</summary>
    static GameObject Obstacle()
    {
        GameObject obstacle = B.Prefab("Obstacle", typeof(Rigidbody2D));
        obstacle.GetComponent<Rigidbody2D>().isKinematic = true;
        obstacle.AddComponent<FlappyBackgroundScroller>().scrollSpeed = 2;
        Pipe("TopPipe", obstacle.transform, (Gap + PipeLength) / 2);
        Pipe("BottomPipe", obstacle.transform, -(Gap + PipeLength) / 2);
        GameObject gap = B.Go("Gap", obstacle.transform);
        gap.transform.localPosition = new Vector3(PipeWidth / 2 + 5, 0, 0);
        ((RectTransform)gap.transform).sizeDelta = new Vector2(10, Gap);
        BoxCollider2D trigger = gap.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(10, Gap);
        trigger.isTrigger = true;
        gap.AddComponent<Obstacle>();
        return obstacle;
    }

    static void Pipe(string name, Transform parent, float y)
    {
        GameObject pipe = B.Go(name, parent, typeof(Image));
        pipe.GetComponent<Image>().sprite = Placeholders.Sprite("pipe");
        pipe.transform.localPosition = new Vector3(0, y, 0);
        ((RectTransform)pipe.transform).sizeDelta = new Vector2(PipeWidth, PipeLength);
        pipe.AddComponent<BoxCollider2D>().size = new Vector2(PipeWidth, PipeLength);
    }
}
