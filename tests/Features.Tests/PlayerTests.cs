/*
 * Checks the player, camera, obstacles, triggers and backgrounds inside a loaded Main scene. Play
 * loads Main and adds a camera and an inactive player wired to one shared PlayerModel. It lets
 * each test add parts, then activates the player. Thing places parentless objects with colliders,
 * so moving them onto or off the player's box fires triggers. The background tests build two tiles
 * under a VerticalScroller and put eight part prefabs in the asset catalog.
 */
using System;
using System.Linq;
using Features.Loading;
using Features.Map;
using Features.Obstacle;
using Features.Player;
using Features.UI;
using UnityEngine;
using Xunit;

namespace Features.Tests
{
    public class PlayerTests : Game
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own model.
        /// </summary>
        private readonly PlayerModel model = ScriptableObject.CreateInstance<PlayerModel>();
        /// <summary>
        /// A straight line from (0,0) to (1,1), so a lookup on this curve returns its input.
        /// </summary>
        private readonly AnimationCurve linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        private GameObject player;

        // The objects a play scene holds: a camera and the player, with the parts a test adds.
        private void Play(Action<GameObject> parts = null)
        {
            LoadingController.Instance.LoadScene(SceneInfo.Main);
            Host.Run(6);
            Make("Camera").AddComponent<Camera>();
            Host.Set(model, "health", 3);
            Host.Set(model, "moveSpeed", 2f);
            Host.Set(model, "rotationSpeed", 5f);
            // The mouse starts at the centre of the 1920×1080 screen that the later assertions
            // assume.
            Host.MoveMouse(new Vector3(960, 540, 0));
            // The player stays inactive until every part has its fields, so no part starts with
            // empty references.
            player = Make("Player", active: false);
            Host.Set(player.AddComponent<PlayerController>(), "model", model);
            player.AddComponent<BoxCollider2D>();
            Make("Sprite", player).AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(1, 1));
            parts?.Invoke(player);
            player.SetActive(true);
        }

        private static T Thing<T>(string name, Vector3 position, params (string field, object value)[] fields) where T : Component
        {
            // Parentless and given a collider, so it can overlap the player's BoxCollider2D.
            var thing = Part<T>(null, name, fields);
            thing.gameObject.AddComponent<BoxCollider2D>();
            thing.transform.position = position;
            return thing;
        }

        [Fact]
        public void PlayerFollowsTheMouseWithinTheScreenAndTurnsAboveTheHorizon()
        {
            Play();
            var cursor = Make("Cursor").AddComponent<RectTransform>();
            Host.Set(cursor.gameObject.AddComponent<BigCursor>(), "cursorTransform", cursor);
            // The mouse goes to the bottom-right corner, and after 1 s at moveSpeed 2 the player
            // is 2 units to the right.
            Host.MoveMouse(new Vector3(1920, 0, 0));
            Host.Run(1);
            Assert.Equal(2, player.transform.position.x, 1);
            Assert.False(Cursor.visible);
            // The system cursor is hidden and the big cursor follows the mouse in screen pixels.
            Assert.Equal(1920, cursor.position.x);

            Host.Run(5);
            // The player stops at the half-width of the view, 5 × 16/9 ≈ 8.89, less 0.5, so about
            // 8.39. With the target at the bottom of the screen its z rotation settles at 270.
            Assert.Equal(5 * 16 / 9f - 0.5f, player.transform.position.x, 3);
            Assert.Equal(270, player.transform.rotation.eulerAngles.z, 0);
        }

        [Fact]
        public void CameraClimbsAlongItsCurveAndFitsTheBackgroundWidth()
        {
            Play();
            var camera = Camera.main.gameObject;
            Host.Set(camera.AddComponent<CameraController>(), "model", model);
            Host.Set(camera.GetComponent<CameraController>(), "speedCurve", linear);
            Host.Set(camera.AddComponent<CameraResolutionFitter>(), "backgroundSprite", new Sprite(new Vector2(10.15f, 20)));
            // UpMultiplier 2 doubles the climb. After 1 s the camera is at y 11, which fits 2 ×
            // (5.5 + 14.5 × 0.5 / 60) ≈ 11.1. An orthographic size of 2.8125 is half the height of
            // a 16:9 view 10 units wide.
            model.UpMultiplier = 2;
            Host.Run(1);
            Assert.Equal(11, camera.transform.position.y, 0);
            Assert.Equal(2.8125f, Camera.main.orthographicSize, 3);

            Host.Run(29);
            var y = camera.transform.position.y;
            Host.Run(1);
            // The rise during the 31st second is a speed of 5.5 + 14.5 × t / 60 taken at t = 30.5,
            // times 2, so about 25.7.
            Assert.Equal(2 * (5.5f + 14.5f * 30.5f / 60), camera.transform.position.y - y, 1);
        }

        [Fact]
        public void LineDrawerAddsSpacedPointsAndKeepsAtMost500()
        {
            var line = Make("Line").AddComponent<LineDrawer>().GetComponent<LineRenderer>();
            Host.Frame();
            line.transform.position = new Vector3(0.05f, 0, 0);
            Host.Frame();
            // A move of 0.05 adds no point, so the first point stays at the origin.
            Assert.Equal(default, line.GetPosition(0));
            for (int i = 1; i <= 600; i++)
            {
                line.transform.position = new Vector3(0, i * 0.2f, 0);
                Host.Frame();
            }
            // The start point plus 600 steps of 0.2 make 601 points. Keeping 500 drops the oldest
            // 101, so the line runs from y 20.2 to y 120.
            Assert.Equal(500, line.positionCount);
            Assert.Equal(101 * 0.2f, line.GetPosition(0).y, 3);
            Assert.Equal(120, line.GetPosition(499).y, 3);
        }

        [Fact]
        public void ObstaclesHitSlowAndFinallyKillThePlayerWhoseDeathOpensPause()
        {
            int hits = 0, deaths = 0;
            model.OnHit += () => hits++;
            model.OnDeath += () => deaths++;
            Play(p =>
            {
                Host.Set(p.AddComponent<PlayerHit>(), "model", model);
                Host.Set(p.GetComponent<PlayerHit>(), "curveReturnSpeed", linear);
                Host.Set(p.AddComponent<PlayerAnimation>(), "model", model);
                p.GetComponent<Animator>().runtimeAnimatorController.animationClips = new[] { new AnimationClip { name = "death", length = 1 } };
                var leaves = p.AddComponent<SpawnLeaves>();
                Host.Set(leaves, "model", model);
                Host.Set(leaves, "pref", Host.Prefab("Leaf"));
                Host.Set(leaves, "maxTime", 1f);
            });
            Host.Run(0.1f);
            // An obstacle at the origin overlaps the player at once.
            var obstacle = Thing<BaseObstacle>("Obstacle", default);
            Host.Run(0.1f);
            // One hit takes health from 3 to 2, sets the move multiplier to 0.3 and sets the hit
            // flag on the animator.
            Assert.Equal((2, 1), (model.Health, hits));
            Assert.Equal(0.3f, model.MoveMultiplier, 3);
            Assert.True(player.GetComponent<Animator>().GetBool("hit"));
            // While the obstacle stays in contact, the second hit lands between 1.4 and 1.6 s
            // after the obstacle appeared.
            Host.Run(1.3f);
            Assert.Equal(2, model.Health);
            Host.Run(0.2f);
            Assert.Equal((1, 2), (model.Health, hits));

            // Away from the obstacle, the multiplier climbs back along the linear curve: between
            // 0.4 and 0.9 after 2 s, and 1 after 3 s. Leaves are spawned meanwhile.
            obstacle.transform.position = new Vector3(0, 10, 0);
            Host.Run(2);
            Assert.InRange(model.MoveMultiplier, 0.4f, 0.9f);
            Host.Run(1);
            Assert.Equal(1, model.MoveMultiplier);
            Assert.NotEmpty(Host.Objects.Where(o => o.name == "Leaf(Clone)"));

            // Back in contact, the third hit takes health to 0. Hits stays at 2 and deaths becomes
            // 1, so the killing blow counts only as a death.
            obstacle.transform.position = default;
            Host.Run(0.1f);
            var leaves = Host.Objects.Count(o => o.name == "Leaf(Clone)");
            Assert.Equal((0, 2, 1), (model.Health, hits, deaths));
            Assert.True(player.GetComponent<Animator>().GetBool("death"));
            // The one-second death clip plays out before the player is deactivated: it is still
            // active at 0.9 s and inactive by 1.2 s. Then Pause opens over the overlay, no more
            // leaves appear, and death has fired once.
            Host.Run(0.8f);
            Assert.True(player.activeSelf);
            Host.Run(0.3f);
            Assert.False(player.activeSelf);
            Assert.Equal(new[] { WindowInfo.GameOverlay, WindowInfo.Pause }, OpenWindows());
            Assert.Equal(leaves, Host.Objects.Count(o => o.name == "Leaf(Clone)"));
            Assert.Equal(1, deaths);
        }

        [Fact]
        public void FallObstacleWarnsWhenThePlayerEntersAndMovesWhenItLeaves()
        {
            Play();
            var fall = Thing<FallObstacleTrigger>("Fall", new Vector3(0, 10, 0));
            var animator = fall.gameObject.AddComponent<Animator>();
            Host.Set(fall, "animator", animator);
            // The rock shares the trigger's spot at y 10, out of the player's reach.
            Thing<Animator>("Rock", new Vector3(0, 10, 0));
            Host.Run(0.1f);
            Assert.False(animator.GetBool("warn"));

            // Entering the player's box sets only warn, and leaving it, at y -10, sets move.
            fall.transform.position = default;
            Host.Run(0.1f);
            Assert.True(animator.GetBool("warn"));
            Assert.False(animator.GetBool("move"));
            fall.transform.position = new Vector3(0, -10, 0);
            Host.Run(0.1f);
            Assert.True(animator.GetBool("move"));
        }

        [Fact]
        public void TriggersSaveTheCheckpointAndCountEntriesAndTheButtonResetsIt()
        {
            Play();
            // The Win trigger starts on the player, is moved off, then moved back, so its entry
            // count reaches 2.
            var checkpoint = Thing<CheckpointTrigger>("Checkpoint", default, ("index", 3), ("model", model));
            var win = Thing<PrefsOnTrigger>("Win", default);
            Host.Run(0.1f);
            win.transform.position = new Vector3(0, 10, 0);
            Host.Run(0.1f);
            win.transform.position = default;
            Host.Run(0.1f);
            Assert.Equal(3, PlayerPrefs.GetInt("Index"));
            Assert.Equal(2, PlayerPrefs.GetInt("win"));
            // Initialize reads the saved Index back into the model.
            model.Initialize();
            Assert.Equal(3, model.Index);

            var target = Make("Target");
            var hider = Part<PrefsHider>(null, "Hider", ("target", target));
            Assert.True(target.activeSelf);
            // The reset button sets Index to 0. The hider is then switched off and on so that it
            // reads the reset value and hides its target.
            Host.Click(Part<ResetCheckpointButton>(Find("GameOverlay(Clone)"), "Reset").gameObject);
            Assert.Equal(0, PlayerPrefs.GetInt("Index"));
            hider.gameObject.SetActive(false);
            hider.gameObject.SetActive(true);
            Assert.False(target.activeSelf);
        }

        // Two background tiles under a scroller, each a BgChanger with a placeholder part 10 high.
        private GameObject Backgrounds()
        {
            // Eight prefabs, part0 to part7, each with a 20×10 sprite.
            for (int i = 0; i < 8; i++)
            {
                Host.AddAsset("part" + i, Host.Prefab("part" + i, part => part.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(20, 10))));
            }
            var scroller = Make("Scroller", active: false);
            var tiles = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                var tile = Make("Tile" + i, scroller);
                tile.transform.position = new Vector3(0, i * 10, 0);
                tile.AddComponent<BoxCollider2D>().size = new Vector2(20, 10);
                var placeholder = Make("Placeholder", tile);
                placeholder.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(20, 10));
                // Each tile starts with its placeholder as the current part and shares the test's
                // model.
                Host.Set(tile.AddComponent<BgChanger>(), "last", placeholder);
                Host.Set(tile.GetComponent<BgChanger>(), "model", model);
                tiles[i] = tile.transform;
            }
            Host.Set(scroller.AddComponent<VerticalScroller>(), "backgrounds", tiles);
            scroller.SetActive(true);
            Host.Run(0.1f);
            return scroller;
        }

        [Fact]
        public void BackgroundTilesSwapToTheNextPartEachTimeThePlayerLeavesUntilTheLast()
        {
            Play();
            Backgrounds();
            // On start the two tiles swap their placeholders for part0 and part1, and the model's
            // Index reaches 2.
            Assert.Equal(new[] { "part0(Clone)", "part1(Clone)" }, new[] { 0, 1 }.Select(i => Find("Tile" + i).transform.GetComponentInChildren<SpriteRenderer>().name));
            Assert.Equal(2, model.Index);

            var tile = Find("Tile0").transform;
            // Each round moves the player out to y 20 and back. Tile 0 shows part2 to part7 in
            // turn, then no sprite once the parts run out, and Index ends at 8.
            for (int i = 2; i < 9; i++)
            {
                player.transform.position = new Vector3(0, 20, 0);
                Host.Run(0.1f);
                Assert.Equal(i < 8 ? "part" + i + "(Clone)" : null, tile.GetComponentInChildren<SpriteRenderer>()?.name);
                player.transform.position = default;
                Host.Run(0.1f);
            }
            Assert.Equal(8, model.Index);
        }

        [Fact]
        public void ScrollerFollowsTheCameraByItsParallaxAndLiftsPassedTiles()
        {
            Play();
            var scroller = Backgrounds();
            var camera = Camera.main.transform;
            camera.position = new Vector3(0, 4, 0);
            Host.Frame();
            // A camera at y 4 puts the scroller at y 2, half the camera's rise.
            Assert.Equal(2, scroller.transform.position.y, 3);

            camera.position = new Vector3(0, 30, 0);
            Host.Frame();
            // At camera y 30 the scroller is at 15 and tile 1 is at 25, one tile height above it.
            // Tile 0, which the camera has passed, is lifted two steps of 9.95 to 34.9.
            Assert.Equal(15 + 2 * 9.95f, Find("Tile0").transform.position.y, 3);
            Assert.Equal(25, Find("Tile1").transform.position.y, 3);
        }
    }
}
