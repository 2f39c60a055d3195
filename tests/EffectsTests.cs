/*
 * Checks the effect scripts one by one: the progress bar and the particles that fly to it, win
 * bursts, objects that destroy themselves, animation triggers, the bounds gizmo, the overlay key
 * and the word stack. Each test builds its objects through Built, then moves simulated time
 * forward with Frames or Engine.Frame and asserts on the components it got back. Timings are
 * checked on both sides of each threshold, so a test pins a delay to a window rather than to one
 * instant.
 */
using System.Linq;
using Assets.Scripts.Game;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Scenes;

namespace Tests
{
    // Jobs 17, 18 and 19: effects, the overlay and the word stack
    public class EffectsTests
    {
        /// <summary>
        /// Calls Reset before building so objects from an earlier test are not found again. The
        /// builder runs inside Engine.Build, so what it returns is carried out through the closure
        /// variable.
        /// </summary>
        static T Built<T>(System.Func<T> build)
        {
            Reset();
            T built = default;
            Engine.Build(() => built = build());
            return built;
        }

        [Fact]
        public void ProgressBarJumpsOnInitAndGrowsAfterItsDelay()
        {
            var bar = Built(Bar);
            var inner = (RectTransform)bar.transform;
            // Init sets the width at once: at progress 0.5 the inner rect is 3 wide, so a full bar
            // is 6.
            bar.Init(0.5f);
            Assert.Equal(3, inner.sizeDelta.x);
            // SetProgress does not move the bar at once: it is still 3 wide at 0.9 s and its
            // growing particles start only between 0.9 and 1.1 s.
            bar.SetProgress(1);
            Frames(0.9f);
            Assert.Equal(3, inner.sizeDelta.x);
            Assert.False(bar.GrowingParticles.isPlaying);
            Frames(0.2f);
            Assert.True(bar.GrowingParticles.isPlaying);
            // A second later the bar has reached 6 to three decimals, the growing particles have
            // stopped and the burst particles and sound have started.
            Frames(1);
            Assert.Equal(6, inner.sizeDelta.x, 3);
            Assert.True(!bar.GrowingParticles.isPlaying && bar.BurstParticles.isPlaying && bar.BurstAudio.isPlaying);
            Assert.Equal(new Vector2(3, 0), bar.GetCurrentRight());
        }

        [Fact]
        public void ParticlesFlyToTheBarAfterTheirDelay()
        {
            var flying = Built(() =>
            {
                var particles = Make<ParticleSystem>("Particles");
                // Gravity is turned off so the body's only movement comes from the script under
                // test.
                particles.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
                var p = particles.gameObject.AddComponent<ParticlesToProgressBar>();
                (p.MillisDelay, p.MillisToDestination) = (200, 500);
                particles.Play();
                return p;
            });
            // With a 200 ms delay and 500 ms of travel, the particles stay at x 0 at 0.15 s, are
            // part way (between 1 and 4) at 0.45 s and sit on x 5 with their system stopped at
            // 0.75 s.
            flying.SetDestination(new Vector2(5, 0));
            Frames(0.15f);
            Assert.Equal(0, flying.transform.position.x);
            Frames(0.3f);
            Assert.InRange(flying.transform.position.x, 1, 4);
            Frames(0.3f);
            Assert.Equal(5, flying.transform.position.x);
            Assert.False(flying.GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void WinParticlesBurstThenGo()
        {
            var win = Built(() =>
            {
                var w = Make<WinParticles>("Win");
                w.Particles = Engine.Prefab("Burst").AddComponent<ParticleSystem>();
                (w.ExplosionCount, w.MinTimeExplosion, w.MaxTimeExplosion, w.Delay) = (3, 0.1f, 0.1f, 0.5f);
                return w;
            });
            Frames(0.4f);
            // Nothing has burst at 0.4 s, which is before the delay; by 1.0 s all three systems
            // exist and the WinParticles object itself has been destroyed.
            Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
            Frames(0.6f);
            Assert.Equal(3, Object.FindObjectsOfType<ParticleSystem>().Length);
            Assert.True(win == null);
        }

        [Fact]
        public void ObjectsRemoveThemselves()
        {
            var timed = Built(() => Make<DestroyAfterSeconds>("Timed"));
            // The particle system is a child of the DestroyParticleSystems object, which is
            // expected to stay while that child is playing.
            Engine.Build(() => Make<ParticleSystem>("Child", Make<DestroyParticleSystems>("Particles").transform).Play());
            var particles = Find<DestroyParticleSystems>();
            // Both objects are still there at 0.9 s; after the child is stopped and another 1.2 s
            // pass, both are gone.
            Frames(0.9f);
            Assert.True(timed != null && particles != null);
            particles.GetComponentInChildren<ParticleSystem>().Stop();
            Frames(1.2f);
            Assert.True(timed == null && particles == null);
        }

        [Fact]
        public void TriggersFollowersAndGizmosDoWhatTheySay()
        {
            var hud = Built(() =>
            {
                var animator = Make<Animator>("Hud");
                animator.gameObject.AddComponent<SetHudInTrigger>().AnimationIndex = 2;
                return animator;
            });
            // SetHudInTrigger fires its trigger as soon as it is built, named from AnimationIndex:
            // index 2 gives "in_2".
            Assert.Equal("in_2", hud.lastTrigger);
            Engine.Build(() => hud.gameObject.AddComponent<WordSpellerTileAnimator>().AnimationController = hud);
            hud.GetComponent<WordSpellerTileAnimator>().OnReceive();
            Assert.Equal("Received", hud.lastTrigger);

            Engine.Build(() =>
            {
                var track = Make<ParticleSystem>("Track").gameObject.AddComponent<TrackProgressBar>();
                // With the tracker at (4, 0) and the bar at (0, 1) scaled 2 high, one frame later
                // the tracker is expected at (4, 3): its x stays and only its y changes.
                track.transform.position = new Vector3(4, 0);
                track.ProgressBar = new GameObject("Bar").transform;
                track.ProgressBar.position = new Vector3(0, 1);
                track.ProgressBar.localScale = new Vector3(1, 2, 1);
                var bounds = new GameObject("Bounds").AddComponent<VisualiseBounds>();
                bounds.transform.position = new Vector3(1, 2);
                bounds.transform.localScale = new Vector3(3, 4, 1);
            });
            Engine.Frame();
            Assert.Equal(new Vector2(4, 3), (Vector2)Find<TrackProgressBar>().transform.position);
            // The gizmo cube is expected at the object's position with its scale as size, in
            // yellow.
            Assert.Equal(new Bounds(new Vector3(1, 2), new Vector3(3, 4, 1)), Gizmos.lastCube);
            Assert.Equal(Color.yellow, Gizmos.lastCubeColor);
            // The recorded cube is cleared first, so an unchanged default after the next frame
            // shows that nothing was drawn once ShouldShow was turned off.
            Gizmos.lastCube = default;
            Find<VisualiseBounds>().ShouldShow = false;
            Engine.Frame();
            Assert.Equal(default, Gizmos.lastCube);
        }

        [Fact]
        public void OverlayKeyShowsAndHidesTheCanvasAndItsScripts()
        {
            var overlay = Built(() =>
            {
                var canvas = Make<Canvas>("Overlay");
                Make<Text>("Label", canvas.transform);
                return canvas.gameObject.AddComponent<OverlayInput>();
            });
            var text = overlay.GetComponentInChildren<Text>();
            // The canvas and its child text start hidden; the first semicolon key-up shows both
            // while the script stays enabled, and the second hides them again.
            Assert.False(overlay.GetComponent<Canvas>().enabled || text.enabled);
            Input.QueueKeyUp(KeyCode.Semicolon);
            Engine.Frame();
            Assert.True(overlay.GetComponent<Canvas>().enabled && text.enabled && overlay.enabled);
            Input.QueueKeyUp(KeyCode.Semicolon);
            Engine.Frame();
            Assert.False(text.enabled);
        }

        [Fact]
        public void WordStackRowsTurnColourNearTheLimitAndFillPastIt()
        {
            var stack = Built(() =>
            {
                var rect = Make<RectTransform>("Stack");
                // The stack rect is 4 wide and 10 high; after Init(3) its line renderer's first
                // point is at y -2.
                rect.sizeDelta = new Vector2(4, 10);
                rect.gameObject.AddComponent<LineRenderer>();
                var s = rect.gameObject.AddComponent<WordStack>();
                s.TilePrefab = TilePrefab("Tile", false);
                s.TilePrefab.AddComponent<MeshRenderer>();
                s.TilePrefab.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                s.NearlyLostColour = new Color(1, 0, 0);
                return s;
            });
            stack.Init(3);
            Assert.Equal(-2, stack.GetComponent<LineRenderer>().GetPosition(0).y);
            // Each call builds a word from its correct spelling, resets it and pushes it as a new
            // row of tiles.
            Word Word(string w) { var word = new Word { Correct = w }; word.Reset(); stack.AddWordStackSet(word); return word; }
            Word("cat");
            var tiles = Object.FindObjectsOfType<Tile>();
            // The three tiles of "cat" are laid out at x -1, 0 and 1, all on the row at y -4.5.
            Assert.Equal(new[] { -1f, 0, 1 }, tiles.Select(t => t.transform.position.x));
            Assert.All(tiles, t => Assert.Equal(-4.5f, t.transform.position.y));
            // The default colour means the first row gets no tint while it is the only row.
            Assert.Equal(default, tiles[0].GetComponent<MeshRenderer>().material.GetColor("_FirstColour"));
            Word("dog");
            // After a second word the first row's tiles are scaled 2 wide and take
            // NearlyLostColour.
            Assert.Equal(2, tiles[0].transform.localScale.x);
            Assert.Equal(stack.NearlyLostColour, tiles[0].GetComponent<MeshRenderer>().material.GetColor("_FirstColour"));
            Word("cow");
            // With a limit of 3, the third word still leaves the stack not full and the fourth
            // makes it full.
            Assert.False(stack.IsFull);
            Word("pig");
            Assert.True(stack.IsFull);
        }
    }
}
