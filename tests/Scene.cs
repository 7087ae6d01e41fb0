using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the few objects a scene would hold, with blank placeholder art, and runs frames of the
/// engine stand-in. Each test starts from an empty scene.
/// </summary>
public abstract class Scene
{
	protected Scene()
	{
		EngineHost.Reset();
		GameManager.LanguageGame = GameManager.Language.EN;
		UnityEngine.Random.seed = 1;
	}

	/// <summary>Runs frames; an exception that a script threw in one fails the test.</summary>
	protected static void Run(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			if (EngineHost.Errors.Count > 0) throw new Exception("A script failed", EngineHost.Errors[0]);
		}
	}

	protected static void RunFor(float seconds) { Run((int)Math.Ceiling(seconds / EngineHost.FrameTime)); }

	/// <summary>A frame with the key or button down, then one with it up.</summary>
	protected static void Press(string key)
	{
		Input.Hold(key, true);
		Run();
		Input.Hold(key, false);
		Run();
	}

	protected static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Press("mouse 0");
	}

	protected static void TypeKeys(string text)
	{
		foreach (char key in text)
		{
			Input.Hold(key.ToString(), true);
			Input.Type(key.ToString());
			Run();
			Input.Hold(key.ToString(), false);
		}
		Run();
	}

	protected static GameObject Obj(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	protected static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Obj(name, parent.transform.position, components);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A prefab: an object that is not in the scene until it is instantiated.</summary>
	protected static GameObject Prefab(params Type[] components)
	{
		GameObject prefab = (GameObject)Resources.Load("Empty");
		foreach (Type type in components) prefab.AddComponent(type);
		return prefab;
	}

	protected static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		BoxCollider box = Obj(name, position, typeof(BoxCollider)).GetComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	protected static BoxCollider Floor() { return Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100)); }

	protected static AudioClip Clip(string name, float length = 1) { return new AudioClip { name = name, length = length }; }

	protected static Texture2D Tex(string name, int size = 64) { return new Texture2D(size, size) { name = name }; }

	protected static Camera MainCamera(Vector3 position)
	{
		GameObject go = Obj("Main Camera", position, typeof(Camera));
		go.tag = "MainCamera";
		return go.camera;
	}

	/// <summary>The level's player with his PlayerController switched off: only what other scripts read of him.</summary>
	protected static PlayerController BarePlayer(Vector3 position)
	{
		GameObject go = Obj("Boy", position, typeof(AudioSource), typeof(CharacterController));
		go.tag = "Player";
		PlayerController player = go.AddComponent<PlayerController>();
		player.enabled = false;
		player.AnchorMaterial = new Material { name = "anchor" };
		return player;
	}

	/// <summary>The level's player as a scene holds him: animated boy, hand rays, orbit camera and crosshair, on a floor.</summary>
	protected static PlayerController Player()
	{
		Floor();
		Camera camera = MainCamera(Vector3.zero);
		GameObject boy = Obj("Boy", new Vector3(0, 1, 0), typeof(AudioSource), typeof(BoySound));
		boy.tag = "Player";
		boy.GetComponent<BoySound>().landingSound = Clip("land");
		PlayerController player = boy.AddComponent<PlayerController>();
		player.worldRotatorHelper = new GameObject("WorldRotatorHelper");
		player.AnchorMaterial = new Material { name = "anchor" };
		GameObject model = Child(boy, "Model", typeof(Animation), typeof(BoyAnimation));
		foreach (string clip in new[] { "idle", "run", "falling", "floatidle", "land", "jumpfloat", "twup", "twdown", "twright", "twleft", "stopfloat", "stop" })
			model.animation.AddClip(new AnimationClip { length = 1 }, clip);
		Child(model, "LeftHand", typeof(ParticleEmitter), typeof(LightningBolt)).tag = "LeftHandRay";
		Child(model, "RightHand", typeof(ParticleEmitter), typeof(LightningBolt)).tag = "RightHandRay";
		CameraController orbit = camera.gameObject.AddComponent<CameraController>();
		orbit.target = boy.transform;
		orbit.rotationModeFoV = 90;
		orbit.FoVInLength = orbit.FoVOutLength = 0.5f;
		GameObject crosshair = Prefab(typeof(GUITexture), typeof(Crosshair2d));
		crosshair.GetComponent<Crosshair2d>().animated = new[] { Tex("cross0"), Tex("cross1") };
		orbit.crosshair2d = crosshair;
		Run();
		return player;
	}

	/// <summary>An anchorable cube standing on the ground at position.</summary>
	protected static GravityObject Cube(string name, Vector3 position, float size)
	{
		GameObject go = Obj(name, position, typeof(MeshFilter), typeof(MeshRenderer));
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		go.renderer.material = new Material { name = name };
		go.GetComponent<MeshFilter>().mesh = new Mesh();
		return go.AddComponent<GravityObject>();
	}

	/// <summary>An exit door: the panels, and a DoorTrigger child that holds the door's behaviour.</summary>
	protected static TeethDoorBehaviour Door(bool openInInspector = false)
	{
		GameObject exit = Obj("ExitDoor", Vector3.zero);
		GameObject trigger = Child(exit, "DoorTrigger", typeof(AudioSource));
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		TeethDoorBehaviour door = trigger.AddComponent<TeethDoorBehaviour>();
		door.translateFactor = 35;
		door.time = 1;
		door.isDoorOpened = openInInspector;
		foreach (System.Reflection.FieldInfo panel in typeof(TeethDoorBehaviour).GetFields())
			if (panel.FieldType == typeof(Transform)) panel.SetValue(door, Child(exit, panel.Name).transform);
		return door;
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
	}
}
