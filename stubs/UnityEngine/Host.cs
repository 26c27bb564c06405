// The engine stand-in's own host API (not Unity's): what the Unity editor or player would do around
// the game's scripts. Used by example/ and tests/, never by src/.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The length of one frame, in real seconds.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Forget every object (ended first with OnDisable and OnDestroy, as at quit), scene, resource, key
        /// and clock, for a fresh start (a new test).</summary>
        public static void Reset()
        {
            World.Reset(); SceneManager.Reset(); Resources.registered.Clear();
            Time.Reset(); Input.Reset(); Debug.Logged.Clear(); GUI.Reset();
            Physics.Reset(); Animator.Reset(); RenderSettings.Reset();
            Purchasing.FakeStore.Reset(); com.amazon.device.iap.cpt.FakeAmazonStore.Reset();
        }

        /// <summary>Register a scene under the next build index, with the code that creates its objects.</summary>
        public static void RegisterScene(string name, Action build) { SceneManager.scenes.Add((name, build)); }
        /// <summary>Register a prefab or other asset for Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }
        /// <summary>A new GameObject held outside the scene, as a prefab: it and its children never run
        /// until Instantiate copies them.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name, false) { isPrefabRoot = true };
            go.building = false;
            return go;
        }
        /// <summary>Objects created inside <paramref name="build"/> wake together once it returns, as the
        /// objects of a loaded scene do (fields set first, then Awake and OnEnable).</summary>
        public static void Build(Action build) { World.Build(build); }

        /// <summary>Run one frame of <paramref name="seconds"/> real seconds.</summary>
        public static void Step(float seconds = FrameTime) { World.Step(seconds); }
        /// <summary>Run frames for the given real seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += FrameTime) World.Step(FrameTime);
        }

        /// <summary>Press a key (or KeyCode.Mouse0..2) for one frame: down during the next frame, up after it.</summary>
        public static void Press(KeyCode key) { Input.Press(key, false); }
        /// <summary>Hold a key down until Release.</summary>
        public static void Hold(KeyCode key) { Input.Press(key, true); }
        public static void Release(KeyCode key) { Input.Release(key); }
        /// <summary>Click a UI object as a player would (through the EventSystem, Canvas, CanvasGroups and
        /// the nearest Button at or above it); false when nothing could take the click.</summary>
        public static bool Click(GameObject uiObject) { return EventSystems.EventSystem.Click(uiObject); }
        /// <summary>Set an input axis ("Horizontal", "Vertical", "Mouse X", ...) until set again.</summary>
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void MoveMouse(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
        /// <summary>Click at a screen point during the next frame's OnGUI (GUI.Button under it answers true).</summary>
        public static void ClickGUI(Vector2 screenPoint) { GUI.click = screenPoint; }
    }
}
