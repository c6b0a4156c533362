/*
 * The start: does the loader's, Unity's and the game's part over the stand-ins in stubs/, then
 * runs one frame per argument and prints what each frame left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Entity;
using RootMotion.FinalIK;
using ThirdPerson;
using UnityEngine;

/// <summary>
/// A stage in play state with a local survivor, another survivor and a monster, which is the
/// local character instead when asMonster is set; then the plugin, loaded as the loader does.
/// </summary>
public class Host
{
    public readonly Camera camera = new Camera();
    public readonly CharacterBody body = new CharacterBody { biped = new FullBodyBipedIK() };
    public readonly SurvivorAnimation local = new SurvivorAnimation { isFirstPerson = true, anim = new Animator(), handLayerWeight = 1f, targetHandLayerWeight = 1f };
    public readonly SurvivorAnimation other = new SurvivorAnimation { isFirstPerson = true, anim = new Animator(), handLayerWeight = 1f, targetHandLayerWeight = 1f };
    public readonly MonsterAnimation monster = new MonsterAnimation { isFirstPerson = true };
    public readonly Plugin plugin;

    public Host(bool asMonster)
    {
        this.local.survivor = new SurvivorController { Body = this.body };
        this.other.survivor = new SurvivorController();
        this.monster.monster = new MonsterController { Body = this.body };
        this.local.anim.SetLayerWeight(3, 1f);
        this.other.anim.SetLayerWeight(3, 1f);
        this.body.biped.solver.leftHandEffector.target = new Transform();
        StageScript.Instance = new StageScript { IsPlayState = true, LocalCharacterMovement = new CharacterMovement { Camera = this.camera },
            LocalCharacter = asMonster ? this.monster.monster : this.local.survivor };
        this.plugin = (Plugin)Activator.CreateInstance(typeof(Plugin), true);
        Call(this.plugin, "Awake");
    }

    private static void Call(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
    }

    /// <summary>
    /// The camera goes back to the origin, Unity calls Update with these keys, then the game
    /// updates the animations and the biped. Returns where the camera ends up.
    /// </summary>
    public Vector3 Frame(params KeyCode[] keys)
    {
        Input.keys = new HashSet<KeyCode>(keys);
        this.camera.gameObject.transform.position = Vector3.zero;
        foreach (object target in new object[] { this.plugin, this.local, this.other, this.monster })
        {
            Call(target, "Update");
        }
        Call(this.body, "updateBiped");
        return this.camera.gameObject.transform.position;
    }

    public static void Main(string[] args)
    {
        bool asMonster = args.FirstOrDefault() == "monster";
        Host host = new Host(asMonster);
        foreach (string arg in args.Skip(asMonster ? 1 : 0))
        {
            StageScript.Instance.IsPlayState = arg != "leave";
            Vector3 at = host.Frame(arg == "-" || arg == "leave" ? new KeyCode[0] : arg.Split('+').Select(Enum.Parse<KeyCode>).ToArray());
            Console.WriteLine($"{arg}: enabled {host.plugin.isEnabled}, camera ({at.x}, {at.y}, {at.z}), alpha {host.body.localRenderersAlpha}, "
                + $"first person {host.local.isFirstPerson}/{host.other.isFirstPerson}/{host.monster.isFirstPerson}, hands {Hands(host.local)} "
                + $"and {Hands(host.other)}, left-hand target {host.body.biped.solver.leftHandEffector.target != null}");
        }
    }

    private static string Hands(SurvivorAnimation animation)
    {
        return $"{animation.handLayerWeight}/{animation.targetHandLayerWeight}/{animation.anim.GetLayerWeight(3)}";
    }
}
