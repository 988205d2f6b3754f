/*
 * Builds the three scenes the host knows, MianMenu, Intro and HitTest, in code whenever
 * Engine.Load calls Build through Engine.BuildScene, and logs an error for any other name.
 * Fighters come from Fighter, which leaves a root inactive, hangs the model, fist, body and blood
 * objects under it, and fills the controller's private fields by reflection through Set. The
 * caller then adds its own fields and activates the root. The host reads Current and Fighters for
 * its status line, and uses Get to read private fields such as _hp and _player.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scene data: each scene built in code from the game's classes, with their serialized
/// fields filled as a scene file would, on inactive objects before Awake. No art: a visual is an
/// empty object.
/// </summary>
public static class Scenes
{
    public static string Current;
    public static readonly List<PlayerController> Fighters = new List<PlayerController>();
    /// <summary>
    /// The animator controller's states, in the order of the fighters' _characterStates.
    /// </summary>
    public static readonly string[] StateNames = { "Idle", "Walk", "Block", "Projectile", "Attack1", "Hurt", "FALL" };

    public static void Build(string scene)
    {
        Current = scene;
        // Cleared on every build so that the status line lists only the new scene's fighters.
        Fighters.Clear();
        if (scene == "MianMenu")
        {
            GameObject title = new GameObject("Title");
            title.AddComponent<TempTitleScreen>();
            title.AddComponent<Quit>();
            GameObject start = new GameObject("Start");
            start.AddComponent<Button>();
            start.AddComponent<GotoIntro>();
        }
        else if (scene == "Intro")
        {
            Transform cam = Stage();
            new GameObject("Menu").AddComponent<BackToMainMenu>();
            Player(cam, -4);
            EyebotController next = Eyebot("Eyebot 2", 24, cam, new List<PlayerController>());
            // Eyebot 2 starts disabled and is the only entry in the first Eyebot's
            // _turnTheseGuysOnWhenIDie list; until something enables it, the host's status marks
            // it waiting.
            next.enabled = false;
            Eyebot("Eyebot", 4, cam, new List<PlayerController> { next });

            // A waypoint that stands still, for AI fighters to detour to.
            GameObject waypoint = Child("Waypoint", null, new Vector3(6, 0, 1.5f));
            // Kept inactive while its controller is added and filled, then activated once its
            // fields are set.
            waypoint.SetActive(false);
            NonInteractibleController wp = waypoint.AddComponent<NonInteractibleController>();
            GameObject model = Child("Model", waypoint, Vector3.zero);
            model.AddComponent<Animator>();
            // An empty state table, because the waypoint has no animator states to map.
            Set(wp, "_player", model, "_characterStates", new PlayerController.CharacterState[0]);
            // Listed with the fighters so the status line shows it too.
            Fighters.Add(wp);
            waypoint.SetActive(true);
        }
        else if (scene == "HitTest")
        {
            QuanefenController player = Player(Stage(), 0);
            // NameToLayer gives a negative number for a missing name, so Ground is added only once
            // even when HitTest is loaded again.
            if (LayerMask.NameToLayer("Ground") < 0)
            {
                LayerMask.Names.Add("Ground");
            }
            // A sphere of radius 100 centred at y -101.5 has its top at y -1.5, which makes a
            // nearly flat ground under the stage.
            GameObject floor = Child("Floor", null, new Vector3(0, -101.5f, 0));
            floor.layer = LayerMask.NameToLayer("Ground");
            Sphere(floor, 100);

            GameObject dummy = Child("Dummy", null, new Vector3(5, 1, 0));
            // The dummy stays inactive until its Rigidbody, sphere and components are in and
            // _player points at the player's transform.
            dummy.SetActive(false);
            dummy.AddComponent<Rigidbody>();
            Sphere(dummy, 1);
            Set(dummy.AddComponent<EnemyHitPlayerTest>(), "_player", player.transform, "_velocityMultiplier", 200f);
            dummy.AddComponent<TestPunch>();
            dummy.SetActive(true);
        }
        else
        {
            Debug.LogError("No scene named " + scene);
        }
    }

    /// <summary>
    /// The camera (with CameraScroller) and the CharacterManager that fighters need.
    /// </summary>
    private static Transform Stage()
    {
        GameObject cam = Child("Camera", null, new Vector3(0, 2, 0));
        cam.AddComponent<CameraScroller>();
        new GameObject("CharacterManager").AddComponent<CharacterManager>();
        return cam.transform;
    }

    private static QuanefenController Player(Transform cam, float x)
    {
        // The laser is a template handed over as _laserEyesParticle; it is kept inactive so its
        // Projectile and sphere do not run or collide where it lies.
        GameObject laser = Child("LaserEyes", null, Vector3.zero);
        laser.SetActive(false);
        Set(laser.AddComponent<Projectile>(), "_selfDestructTime", 2f);
        Sphere(laser, 0.2f);
        laser.AddComponent<DamageInflicter>();

        QuanefenController pc = Fighter<QuanefenController>("Quanefen", x, cam, "_isHuman", true, "_isEnemy", false,
            "_hp", 20, "_walkSpeed", 3f, "_attakcSpeed", 1f, "_laserEyesParticle", laser);
        // Reads back the model that Fighter stored in _player so that the spawn point can hang
        // under it.
        GameObject model = (GameObject)Get(pc, "_player");
        Set(pc, "_laserEyesSpawnPoint", Child("LaserEyesSpawn", model, new Vector3(0, 1.5f, 1.8f)).transform);
        // Activated last, after _laserEyesSpawnPoint is set, because Fighter leaves the root
        // inactive.
        pc.gameObject.SetActive(true);
        return pc;
    }

    private static EyebotController Eyebot(string name, float x, Transform cam, List<PlayerController> next)
    {
        EyebotController pc = Fighter<EyebotController>(name, x, cam, "_hp", 3, "_walkSpeed", 2f, "_attakcSpeed", 0f,
            "_aiAttackDuration", 1.5f, "_turnTheseGuysOnWhenIDie", next);
        pc.gameObject.SetActive(true);
        return pc;
    }

    /// <summary>
    /// A fighter facing +x, left inactive for the caller to finish: a root with a Rigidbody and the
    /// controller, a model with the Animator and SetAttacks, the Attack1 object holding the fist (so
    /// each punch is a new contact), a body that takes the damage, and a blood splatter.
    /// </summary>
    private static T Fighter<T>(string name, float x, Transform cam, params object[] fields) where T : PlayerController
    {
        GameObject root = Child(name, null, new Vector3(x, 0, 0));
        root.SetActive(false);
        root.transform.forward = new Vector3(1, 0, 0);
        root.AddComponent<Rigidbody>();
        T pc = root.AddComponent<T>();

        GameObject model = Child("Model", root, Vector3.zero);
        model.AddComponent<Animator>();
        // SetAttacks on the model is pointed at this fighter's controller.
        Set(model.AddComponent<SetAttacks>(), "_attackingScript", pc);
        GameObject attack1 = Child("Attack1", model, Vector3.zero);
        attack1.SetActive(false);
        GameObject fist = Child(name + " Fist", attack1, new Vector3(0, 1, 1.2f));
        fist.AddComponent<DamageInflicter>();
        GameObject body = Child(name + " Body", model, new Vector3(0, 1, 0));
        Sphere(body, 0.5f);
        DamageReporter receiver = body.AddComponent<DamageReporter>();
        // The body reports hits to its own fighter through _player.
        Set(receiver, "_player", pc);
        GameObject blood = Child("BloodSplatter", root, new Vector3(0, 1, 0));
        // The splatters start hidden.
        Child("Splatter 1", blood, Vector3.zero).SetActive(false);
        Child("Splatter 2", blood, Vector3.zero).SetActive(false);

        // There are seven states, one for each StateNames entry, and entry i pairs StateNames[i]
        // with values[i]: index 6, for example, maps FALL to States.Fall. The two lists must stay
        // in the same order and the same length.
        PlayerController.CharacterState[] states = new PlayerController.CharacterState[7];
        PlayerController.States[] values = { PlayerController.States.Idle, PlayerController.States.Walk, PlayerController.States.Block,
            PlayerController.States.Projectile, PlayerController.States.Attack1, PlayerController.States.Hurt, PlayerController.States.Fall };
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = new PlayerController.CharacterState { AnimatorStateName = StateNames[i], State = values[i] };
        }
        // These are the defaults for every fighter. The fist's sphere is created inside this call
        // and becomes the only melee collider, and each fighter gets its own new state array and
        // list.
        Set(pc, "_player", model, "_attack1", attack1, "_meleColliders", new[] { Sphere(fist, 0.4f) }, "_damageReceiver", receiver,
            "_bloodSplatter", blood.AddComponent<BloodSplatter>(), "_cineCam", cam, "_characterStates", states,
            "_xMin", 8f, "_xMax", 8f, "_zMin", -2f, "_zMax", 2f, "_knockDownTime", 2f, "_knockBackForce", 20f,
            "_turnTheseGuysOnWhenIDie", new List<PlayerController>());
        // Set applies the pairs in order, so the caller's fields overwrite the defaults above;
        // Eyebot's _turnTheseGuysOnWhenIDie is one such case.
        Set(pc, fields);
        // The fighter is listed before the caller activates it.
        Fighters.Add(pc);
        return pc;
    }

    private static GameObject Child(string name, GameObject parent, Vector3 at)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent == null ? null : parent.transform, false);
        o.transform.localPosition = at;
        return o;
    }

    private static SphereCollider Sphere(GameObject o, float radius)
    {
        SphereCollider c = o.AddComponent<SphereCollider>();
        c.radius = radius;
        return c;
    }

    /// <summary>
    /// Fills serialized fields by name, public or not: pairs of name and value.
    /// </summary>
    public static void Set(object target, params object[] fields)
    {
        // Names and values alternate. A trailing name with no value makes fields[i + 1] throw, a
        // non-string in a name slot fails the cast, and a value of the wrong type makes SetValue
        // throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Field(target, (string)fields[i]).SetValue(target, fields[i + 1]);
        }
    }

    public static object Get(object target, string field)
    {
        return Field(target, field).GetValue(target);
    }

    private static FieldInfo Field(object target, string name)
    {
        // Walks up the base types because GetField does not return private fields declared on a
        // base class. This is how _player is found on NonInteractibleController, whose own code
        // declares no such field. The first match wins, so a field declared in a subclass hides a
        // base field with the same name.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                return f;
            }
        }
        // A misspelled field name stops the build here instead of being skipped.
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
