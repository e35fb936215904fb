/*
 * Plays the example game through its main paths by holding and pressing buttons and stepping
 * frames. It reads UI text, sound output, time scale and object transforms. Each test starts from
 * the title screen that the GameTest base builds, and most begin a run with StartGame. They check
 * menu states, pausing, game over, time up, panel fade-in, the generated map and portal, and the
 * cameras that follow the player. WalkForward is the shared probe for whether play is running,
 * since it returns zero displacement while the time scale is 0.
 */
using System.Linq;
using UnityEngine;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Terrain;
using UnityFramework.Input;
using Xunit;

namespace UnityFramework.Tests
{
    public class GameFlowTests : GameTest
    {
        /// <summary>
        /// Holds forward movement for the given time and returns how far the player moved. Once the
        /// game runs, 0.5 s gives a z above 2.
        /// </summary>
        Vector3 WalkForward(float seconds)
        {
            Vector3 start = player.transform.position;
            Host.Hold("MoveVertical", 1);
            Run(seconds);
            Host.Hold("MoveVertical", 0);
            return player.transform.position - start;
        }

        [Fact]
        public void TheTitleScreenOpensFrozenWithMenuLighting()
        {
            Assert.True(ui.mainMenuUIState.isEnabled);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(65, System.MathF.Round(GameObject.Find("Game/Light").transform.eulerAngles.x));
            Assert.False(GameObject.Find("Game/MiniMap").GetComponent<UnityEngine.Camera>().enabled);
            Assert.False(GameObject.Find("Game/UI/GamePanel/Health").activeSelf);
            // Time scale is 0 on the title screen, so holding forward must not move the player.
            Assert.Equal(Vector3.zero, WalkForward(0.5f));
        }

        [Fact]
        public void ANewGameRunsWithTheGamePanelResetCountsAndInput()
        {
            // Set before starting, so the "0" gem text checked below shows that a new game resets
            // the count.
            player.GetComponent<Inventory>().gemCount = 4;
            StartGame();

            Assert.True(ui.gameUIState.isEnabled && !ui.mainMenuUIState.isEnabled);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(("2", "0", "04:59"), (Text("Health"), Text("Gems"), Text("Time")));
            Assert.True(GameObject.Find("Game/MiniMap").GetComponent<UnityEngine.Camera>().enabled);
            Assert.Contains("event:/UI/Positive", sounds.ToString());
            Assert.True(WalkForward(0.5f).z > 2f);
            Assert.Contains("event:/Actors/Footstep", sounds.ToString());
            // After this short run, a further second of frames must add no sound and leave the
            // animator's Speed at 0.
            Run(0.2f);
            string heard = sounds.ToString();
            Run(1f);
            Assert.Equal(heard, sounds.ToString());
            Assert.Equal(0, player.GetComponent<Animator>().GetFloat("Speed"));
            // Sleeping lets real time pass before the clock text is read again. Ordinal comparison
            // works on the zero-padded mm:ss form, so "04:58" sorts before "04:59".
            System.Threading.Thread.Sleep(1000);
            Run(0.2f);
            Assert.True(string.CompareOrdinal(Text("Time"), "04:59") < 0);
        }

        [Fact]
        public void TheStartButtonPausesAndResumes()
        {
            StartGame();

            Press(Axis.Start);
            Assert.True(ui.pauseUIState.isEnabled);
            Assert.Equal(0, Time.timeScale);
            // The game is paused at time scale 0, so walking moves nothing.
            Assert.Equal(Vector3.zero, WalkForward(0.3f));

            Press(Axis.Start);
            Assert.True(ui.gameUIState.isEnabled);
            Assert.Equal(1, Time.timeScale);
            Assert.True(WalkForward(0.3f).z > 1f);
            // The negative UI sound must have been heard somewhere across the pause and the
            // resume.
            Assert.Contains("event:/UI/Negative", sounds.ToString());
        }

        [Fact]
        public void LosingAllHealthEndsTheGameAndContinueRespawns()
        {
            StartGame();
            WalkForward(0.5f);
            PlayerHealth.ApplyDamage(1);
            Run(0.6f);
            // Two hits of 1 against the starting health of 2, shown as "2" on the panel, empty it.
            PlayerHealth.ApplyDamage(1);

            Assert.True(ui.gameOverUIState.isEnabled);
            Assert.Equal(Vector3.zero, WalkForward(0.3f));

            // Waits out the panel's fade so the continue button accepts input. Submit is then held
            // for exactly one frame, as Press does.
            Run(FadeIn);
            Host.Hold(Axis.Submit, 1);
            Run(Step);
            Host.Hold(Axis.Submit, 0);
            Assert.True(ui.gameUIState.isEnabled);
            Assert.Equal(Vector3.zero, player.transform.position);
            Assert.Equal("2", Text("Health"));
        }

        [Fact]
        public void RunningOutOfTimeShowsTimeUp()
        {
            // A limit of zero minutes makes the clock run out as soon as the game starts.
            GameObject.Find("Game/Stopwatch").GetComponent<GameObj.Coroutines.Stopwatch>().maxMinutes = 0;
            StartGame();

            Assert.True(ui.timeUpUIState.isEnabled);
            Assert.Equal("00:00", Text("Time"));
            Assert.Equal(Vector3.zero, WalkForward(0.3f));
            // Find returns null here, which shows the time-up panel offers no continue button.
            Assert.Null(GameObject.Find("Game/UI/TimeUp/Continue"));
            Run(FadeIn);
            Press(Axis.Submit);
            Assert.True(ui.mainMenuUIState.isEnabled);
        }

        [Fact]
        public void TheShownPanelsButtonsFadeInUnscaledThenTheDefaultIsSelected()
        {
            StartGame();
            Press(Axis.Start);
            GameObject resume = GameObject.Find("Game/UI/Pause/Resume");
            // Clearing the selection lets the test see the default being chosen again once the
            // fade ends.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

            // The game is paused at time scale 0, so the button can only fade if the fade runs on
            // unscaled time. At 0.5 s of the roughly 1.1 s fade it sits near half alpha and is not
            // yet interactable.
            Run(0.5f);
            Assert.False(resume.GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.InRange(resume.GetComponent<UnityEngine.UI.Text>().color.a, 0.4f, 0.6f);
            Run(0.6f);
            Assert.True(resume.GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Equal(resume, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        }

        [Fact]
        public void ExitToTitleFreezesTheGameAndRemovesTheMap()
        {
            StartGame();
            Press(Axis.Start);
            ui.ExitToTitleScreen();
            Run(Step);

            Assert.True(ui.mainMenuUIState.isEnabled);
            Assert.Equal(0, Time.timeScale);
            // All generated pieces under the map are gone after leaving for the title screen.
            Assert.Equal(0, map.transform.childCount);
            Assert.False(GameObject.Find("Game/MiniMap").GetComponent<UnityEngine.Camera>().enabled);
            Assert.Equal(65, System.MathF.Round(GameObject.Find("Game/Light").transform.eulerAngles.x));
        }

        [Fact]
        public void TheCreditsOpenFromTheMenuAndGoBack()
        {
            // Invokes the button's click handler directly rather than navigating to the button.
            GameObject.Find("Game/UI/MainMenu/Credits").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(ui.creditsUIState.isEnabled && GameObject.Find("Game/UI/Credits/Back").activeInHierarchy);

            Run(FadeIn);
            Press(Axis.Submit);
            Assert.True(ui.mainMenuUIState.isEnabled && !GameObject.Find("Game/UI/Credits/Back").activeInHierarchy);
        }

        [Fact]
        public void ANewGamesMapLinesUpTilesAndPortalWithThePlayerFollowedAtItsStart()
        {
            StartGame();
            Run(1f);

            Transform[] pieces = map.transform.Cast<Transform>().ToArray();
            Assert.Equal(map.numberOfTiles + 1, pieces.Length);
            // Piece i sits at tileLength * (i + 1) along z. With a tile length of 10 the first
            // piece is at z = 10, and the portal, the last piece, follows the final tile.
            Assert.All(pieces.Select((p, i) => (p, i)), x => Assert.True(x.p.position == Vector3.forward * map.tileLength * (x.i + 1)));
            Assert.NotNull(pieces.Last().GetComponent<Portal>());
            Assert.Equal(player.transform, GameObject.Find("Game/Camera").GetComponent<Rendering.Camera>().target);
            // Compared to three decimal places because the audio object follows the player's z.
            Assert.Equal(player.transform.position.z, GameObject.Find("Game/Audio").transform.position.z, 3);
        }

        [Fact]
        public void ThePortalStartsTheNextMapWhereItStandsAndKeepsThePlayer()
        {
            StartGame("ContainerTile");
            // The child at index numberOfTiles is the portal, which comes last after the tiles.
            Vector3 portal = map.transform.GetChild(map.numberOfTiles).position;
            player.transform.position = portal;
            // After three frames the player must still stand on the portal, and the new map's
            // first tile must lie one tile length past it.
            Run(Step * 3);

            Assert.Equal(portal, player.transform.position);
            Transform[] pieces = map.transform.Cast<Transform>().ToArray();
            Assert.Equal(map.numberOfTiles + 1, pieces.Length);
            Assert.True(pieces[0].position == portal + Vector3.forward * map.tileLength);
        }

        [Fact]
        public void TheMiniMapFollowsTheCamerasPointAndYawFromAbove()
        {
            StartGame();
            Host.Hold(Axis.CameraHorizontal, 1);
            Host.Hold("MoveVertical", 1);
            Run(0.5f);
            Transform miniMap = GameObject.Find("Game/MiniMap").transform;
            var camera = GameObject.Find("Game/Camera").GetComponent<Rendering.Camera>();

            // The mini map must sit 30 units up, pitched 90 degrees to look straight down. It
            // keeps the camera target's z and copies the camera's yaw, checked to one decimal
            // after turning.
            Assert.Equal((30f, 90f), (miniMap.position.y, System.MathF.Round(miniMap.eulerAngles.x)));
            Assert.Equal(camera.targetPosition.z, miniMap.position.z, 3);
            Assert.Equal(camera.transform.eulerAngles.y, miniMap.eulerAngles.y, 1);
        }
    }
}
