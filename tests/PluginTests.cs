/*
 * Tests of the plugin's jobs through the example's host, which creates Plugin and calls Awake as
 * the loader does, then runs frames as Unity and the game do.
 */
using System;
using System.IO;
using HarmonyLib;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThirdPerson.Tests
{
    /// <summary>
    /// Tests run one at a time because they share the settings file, the static
    /// StageScript.Instance and Console output; each test starts with no settings file and ends by
    /// removing the patches owned by the plugin's id, so the next Host patches the stub methods
    /// afresh.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Matches the path BaseUnityPlugin builds from the GUID: BepInEx/config, the GUID and
        /// ".cfg", relative to the working directory.
        /// </summary>
        private const string Settings = "BepInEx/config/com.dalrobex.thirdperson.cfg";

        public PluginTests()
        {
            Directory.CreateDirectory("BepInEx/config");
            // With no file, Bind finds no saved values and every entry takes its default.
            File.Delete(Settings);
        }

        public void Dispose()
        {
            new Harmony("tests").UnpatchAll("com.dalrobex.thirdperson");
        }

        [Fact]
        public void LoadBindsDefaultsOrSavedValues()
        {
            Host host = new Host(false);
            Assert.Same(host.plugin, Plugin.instance);
            // Frame resets the camera to zero before the translation, so the result is the default
            // offset itself: (0, -0.1, -1.6).
            Assert.Equal(new Vector3(0f, -0.1f, -1.6f), host.Frame(KeyCode.F5));

            File.WriteAllText(Settings, "[Camera]\nx = 0.3\ny = -0.5\nz = -1.2\n");
            // A file in the stub's "[Section]" and "key = value" form overrides those defaults for
            // the next Host.
            Assert.Equal(new Vector3(0.3f, -0.5f, -1.2f), new Host(false).Frame(KeyCode.F5));
        }

        [Fact]
        public void F5TogglesAndSetsTheBodyAlpha()
        {
            Host host = new Host(false);
            host.Frame(KeyCode.F5);
            Assert.True(host.plugin.isEnabled);
            // Alpha is 1 while on and 0 after the second F5 turns the plugin off.
            Assert.Equal(1f, host.body.localRenderersAlpha);
            host.Frame(KeyCode.F5);
            Assert.False(host.plugin.isEnabled);
            Assert.Equal(0f, host.body.localRenderersAlpha);
        }

        [Fact]
        public void EachFrameTranslatesTheCameraOnlyWhenOn()
        {
            Host host = new Host(false);
            // The plugin starts off, so without F5 the camera stays where Frame put it.
            Assert.Equal(Vector3.zero, host.Frame());
            host.Frame(KeyCode.F5);
            Assert.Equal(new Vector3(0f, -0.1f, -1.6f), host.Frame());
        }

        [Fact]
        public void ArrowKeysStepTheOffsetLogItAndSaveIt()
        {
            Host host = new Host(false);
            host.Frame(KeyCode.F5);
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            // Each key moves by 0.1: Up alone takes z from -1.6 to -1.5; with LeftAlt, Down takes
            // y from -0.1 to -0.2; with RightAlt, Up takes y back to -0.1 while Left takes x to
            // -0.1; Right and Down then give (0, -0.1, -1.6).
            Assert.Equal(new Vector3(0f, -0.1f, -1.5f), host.Frame(KeyCode.UpArrow));
            Assert.Equal(new Vector3(0f, -0.2f, -1.5f), host.Frame(KeyCode.LeftAlt, KeyCode.DownArrow));
            Assert.Equal(new Vector3(-0.1f, -0.1f, -1.5f), host.Frame(KeyCode.RightAlt, KeyCode.UpArrow, KeyCode.LeftArrow));
            Assert.Equal(new Vector3(0f, -0.1f, -1.6f), host.Frame(KeyCode.RightArrow, KeyCode.DownArrow));
            // The first step's offset is logged with values joined by " / ".
            Assert.Contains("XYZ: 0 / -0.1 / -1.5", log.ToString());
            // A fresh Host loads the last offset, so every step was saved.
            Assert.Equal(new Vector3(0f, -0.1f, -1.6f), new Host(false).Frame(KeyCode.F5));
        }

        [Fact]
        public void OutOfLimitSettingsStayUntilAnArrowKeyClampsThem()
        {
            File.WriteAllText(Settings, "[Camera]\nx = 0.9\ny = 0.4\nz = -1\n");
            Host host = new Host(false);
            Assert.Equal(new Vector3(0.9f, 0.4f, -1f), host.Frame(KeyCode.F5));
            // Loaded values are applied unclamped, but one UpArrow clamps all three: x 0.9 to 0.5,
            // y 0.4 to 0, and z -1 plus 0.1 back to -1.
            Assert.Equal(new Vector3(0.5f, 0f, -1f), host.Frame(KeyCode.UpArrow));
        }

        [Fact]
        public void NoStageOrNoPlayStateForcesOffAndDoesNothingElse()
        {
            Host host = new Host(false);
            host.Frame(KeyCode.F5);
            StageScript.Instance.IsPlayState = false;
            // Outside play state neither F5 nor the arrow moves the camera, and the plugin is
            // forced off.
            Assert.Equal(Vector3.zero, host.Frame(KeyCode.F5, KeyCode.UpArrow));
            Assert.False(host.plugin.isEnabled);
            // Alpha keeps the 1 set earlier, unlike the 0 that turning off with F5 gives.
            Assert.Equal(1f, host.body.localRenderersAlpha);

            StageScript.Instance = null;
            host.plugin.isEnabled = true;
            host.Frame();
            // A missing stage forces the plugin off too.
            Assert.False(host.plugin.isEnabled);
        }

        [Fact]
        public void SurvivorPrefixSetsFirstPersonOfTheLocalSurvivorOnly()
        {
            Host host = new Host(false);
            host.Frame(KeyCode.F5);
            // The stub's Update is empty, so the cleared flag of the local survivor alone comes
            // from the patch.
            Assert.False(host.local.isFirstPerson);
            Assert.True(host.other.isFirstPerson);
            Assert.True(host.monster.isFirstPerson);
        }

        [Fact]
        public void MonsterPrefixSetsFirstPersonOfTheLocalMonsterOnly()
        {
            Host host = new Host(true);
            host.Frame(KeyCode.F5);
            // With the monster as local character, only its flag is cleared.
            Assert.False(host.monster.isFirstPerson);
            Assert.True(host.local.isFirstPerson);
        }

        [Fact]
        public void HandLayerPostfixClearsTheLocalSurvivorsHandsOnly()
        {
            Host host = new Host(false);
            host.Frame();
            // All three hand weights of the local survivor drop to 0 even while the plugin is off;
            // the other survivor keeps 1.
            Assert.Equal((0f, 0f, 0f), (host.local.handLayerWeight, host.local.targetHandLayerWeight, host.local.anim.GetLayerWeight(3)));
            Assert.Equal((1f, 1f, 1f), (host.other.handLayerWeight, host.other.targetHandLayerWeight, host.other.anim.GetLayerWeight(3)));
        }

        [Fact]
        public void BodyPostfixClearsTheLeftHandTarget()
        {
            Host host = new Host(false);
            host.Frame();
            // Cleared on a frame with the plugin off as well.
            Assert.Null(host.body.biped.solver.leftHandEffector.target);
        }
    }
}
