/*
 * Adds a third-person toggle by patching three game methods through Harmony and moving the local
 * camera each frame by a configurable offset. The constructor creates the Harmony instance and
 * binds the x, y and z offsets to settings. Awake then publishes the static instance that the
 * patch classes read and applies the patches. Update reads the keys, keeps the offset within
 * limits and applies it. The shared isEnabled flag is what the animation prefixes turn into the
 * game's first-person flag.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using System;
using UnityEngine;
using Entity;
using HarmonyLib;
using System.Reflection;

namespace ThirdPerson
{
    [BepInPlugin("com.dalrobex.thirdperson", "Dalrobex's Third Person", "1.0.0")]
    public class Plugin: BaseUnityPlugin
    {
        readonly private Harmony harmony;

        public static Plugin instance;
        /// <summary>
        /// Read by the animation prefixes on every update, and forced off whenever there is no
        /// stage in play state.
        /// </summary>
        public bool isEnabled;

        private ManualLogSource logger;

        /// <summary>
        /// Camera-local offsets kept in the Camera settings section; they are bound in the
        /// constructor because readonly fields can only be assigned there.
        /// </summary>
        private readonly ConfigEntry<float> x;
        private readonly ConfigEntry<float> y;
        private readonly ConfigEntry<float> z;

        private void Awake()
        {
            instance = this;
            logger = base.Logger;

            // The methods are looked up by reflection as private instance methods; the postfix
            // runs after the game's updateBiped, so the cleared hand target is the last value
            // written in that call.
            this.harmony.Patch(
                typeof(CharacterBody).GetMethod("updateBiped", BindingFlags.NonPublic|BindingFlags.Instance), 
                postfix: new HarmonyMethod(typeof(Postfixes.CharacterBody).GetMethod("updateBiped"))
            );

            // The prefixes return void, so the original Update still runs and reads the
            // first-person flag they just set.
            this.harmony.Patch(
                typeof(MonsterAnimation).GetMethod("Update", BindingFlags.NonPublic|BindingFlags.Instance),
                prefix: new HarmonyMethod(typeof(Prefixes.MonsterAnimation).GetMethod("Update"))
            );
            this.harmony.Patch(
                typeof(SurvivorAnimation).GetMethod("Update", BindingFlags.NonPublic|BindingFlags.Instance),
                prefix: new HarmonyMethod(typeof(Prefixes.SurvivorAnimation).GetMethod("Update")),
                postfix: new HarmonyMethod(typeof(Third_Person.Postfixes.SurvivorAnimation).GetMethod("Update"))
            );

        }

        /// <summary>
        /// The defaults put the camera 1.6 units back along z and 0.1 units down along y.
        /// </summary>
        private Plugin()
        {
            this.harmony = new Harmony(base.Info.Metadata.GUID);

            this.x = base.Config.Bind<float>("Camera", nameof(this.x), 0f);
            this.y = base.Config.Bind<float>("Camera", nameof(this.y), -0.1f);
            this.z = base.Config.Bind<float>("Camera", nameof(this.z), -1.6f);
        }

        private void Update()
        {
            // Leaving play state turns third person off, so a later stage begins in first person.
            if (StageScript.Instance == null || !StageScript.Instance.IsPlayState)
            {
                if (this.isEnabled)
                {
                    this.isEnabled = false;
                }
                return;
            }
            bool recalc = false;

            Camera camera = StageScript.Instance.LocalCharacterMovement.Camera;

            EntityController entityController = StageScript.Instance.LocalCharacter;


            // F5 flips the mode, passing alpha 1 to the local body's renderers in third person and
            // 0 in first person.
            if (Input.GetKeyDown(KeyCode.F5))
            {
                this.isEnabled = !this.isEnabled;
                entityController.Body.SetLocalRenderersAlpha(this.isEnabled ? 1f : 0f);
            }
            // Up adds 0.1 to z, or to y while either Alt key is held, and Down does the reverse;
            // each branch only sets recalc so the limits are applied once below.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
                {
                    recalc = true;
                    this.y.Value += 0.1f;
                    this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
                } 
                else
                {
                    recalc = true;
                    this.z.Value += 0.1f;
                    this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
                }
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
                {
                    recalc = true;
                    this.y.Value -= 0.1f;
                    this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
                } 
                else
                {
                    recalc = true;
                    this.z.Value -= 0.1f;
                    this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
                }
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                recalc = true;
                this.x.Value -= 0.1f;
                this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                recalc = true;
                this.x.Value += 0.1f;
                this.logger.LogInfo(string.Format("XYZ: {0} / {1} / {2}", this.x.Value, this.y.Value, this.z.Value));
            }
            
            // Each axis is rounded to one decimal place to drop float drift from repeated 0.1
            // steps, then clamped to x [-0.5, 0.5], y [-1, 0] and z [-2, -1]. For example, z at
            // -1.0 plus 0.1 becomes -0.9, which is clamped back to -1. Values loaded from settings
            // outside these limits are used as they are until an arrow key is pressed.
            if(recalc){
                this.x.Value = Math.Max(Math.Min(Convert.ToSingle(Math.Round(this.x.Value,1, MidpointRounding.AwayFromZero)),0.5f),-0.5f);
                this.y.Value = Math.Max(Math.Min(Convert.ToSingle(Math.Round(this.y.Value,1, MidpointRounding.AwayFromZero)),0f),-1f);
                this.z.Value = Math.Max(Math.Min(Convert.ToSingle(Math.Round(this.z.Value,1, MidpointRounding.AwayFromZero)),-1f),-2f);
            }
            // Translate moves the camera along its own axes, so a negative z puts it behind the
            // view; when the mode is off, a zero vector leaves the camera unchanged.
            camera.gameObject.transform.Translate(this.isEnabled ? new Vector3(this.x.Value, this.y.Value, this.z.Value) : Vector3.zero);
        }


    }
}
