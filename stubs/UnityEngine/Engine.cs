// A plain stand-in for the Unity engine: the host's frame loop, time, input and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's own class: holds the live scene and runs its frames.
    public static class Engine
    {
        // Builds the level for a build index; handed in by the start.
        public static Action<int> Loader;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static int nextScene = -1;
        static float now;
        static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static List<(Object target, float due)> doomed = new List<(Object, float)>();

        // Destroys every object of the scene and builds the level for the build index.
        public static void Load(int buildIndex)
        {
            foreach (GameObject go in scene.ToArray())
            {
                DestroyNow(go);
            }
            routines.Clear();
            doomed.Clear();
            nextScene = -1;
            SceneManager.active = buildIndex;
            Loader(buildIndex);
        }

        // Takes an object and its children out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        // A Fire1 click with the mouse at the screen point, seen by the next frame.
        public static void Click(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.fire1 = true;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            List<MonoBehaviour> scripts = All<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts)
            {
                if (script && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script && script.gameObject.activeSelf)
                {
                    Call(script, "Update");
                }
            }
            var waiting = routines;
            routines = new List<(MonoBehaviour, IEnumerator, float)>();
            foreach (var r in waiting)
            {
                if (r.owner && r.wake <= now)
                {
                    Resume(r.owner, r.routine);
                }
                else if (r.owner)
                {
                    routines.Add(r);
                }
            }
            foreach (NavMeshAgent agent in All<NavMeshAgent>())
            {
                agent.Move(deltaTime);
            }
            foreach (var d in doomed.ToArray())
            {
                if (d.due <= now)
                {
                    doomed.Remove(d);
                    DestroyNow(d.target);
                }
            }
            Input.fire1 = false;
            if (nextScene >= 0)
            {
                Load(nextScene);
            }
        }

        static void Call(MonoBehaviour script, string method)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(script, null);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((owner, routine, now + (wait != null ? wait.seconds : 0f)));
            }
        }

        // The live components of type T on the active objects of the scene.
        internal static List<T> All<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in scene)
            {
                if (go.activeSelf)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found;
        }

        // Objects are destroyed at the end of the frame in which they fall due.
        internal static void Destroy(Object obj, float t)
        {
            doomed.Add((obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.owner.components.Remove(component);
            }
            if (obj is GameObject go)
            {
                scene.Remove(go);
                go.transform.SetParent(null);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool fire1;
        public static Vector3 mousePosition { get; internal set; }

        // True for the one frame of a click.
        public static bool GetButtonDown(string buttonName)
        {
            return fire1 && buttonName == "Fire1";
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int active;

        // The scene is replaced at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }
    }
}
