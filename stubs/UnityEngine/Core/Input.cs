// Stand-in for the Unity engine: Input, and PlayerInput, the way the host and the tests give the input a player would.
// Input's state (mouse buttons, mouse position, keys) is set by PlayerInput at the start of each frame of the loop;
// "Down"/"Up" states last exactly one frame.
//
// PlayerInput (static), each call queues frames that the next PlayerLoop.Step calls play in order:
//   Click(string name)     frame 1: finds the live GameObject with that name (or a path suffix "Parent/Child"; the most
//                          recently created match wins), moves the mouse onto it (PlayerInput.WorldToScreen, default
//                          Camera.main.WorldToScreenPoint, else the world x/y), presses button 0 and sends OnMouseEnter
//                          and OnMouseDown; frame 2: releases it and sends OnMouseUp, OnMouseUpAsButton and OnMouseExit
//                          (SendMessage, DontRequireReceiver). An unknown name logs an error and does nothing.
//   Click(GameObject go)   the same click on that live object (one of many objects sharing a name, a field cell).
//                          As Unity's raycast hits the nearest collider: a live object with an enabled Collider that
//                          lies in front of the target (lower world z; the stand-in has no shapes, so it covers the
//                          screen), e.g. a full-screen lock that catches taps, gets the click instead; a target whose
//                          own Collider is disabled is not hit (the button is pressed, no object gets the messages).
//   Press(float x, float y)  mouse button 0 down at that screen point, released the next frame; no messages.
//   Drag(Vector3 from, Vector3 to, int frames)  mouse button 0 down at screen point from, then the held mouse moves in
//                          even steps to `to` over the given frames, then is released the frame after; no messages.
//   KeyDown(KeyCode key)   the key goes down for one frame, up the next.
//   Wait(int frames)       frames with no input.
//   Pending                the number of queued frames not yet played.
//   InFront(GameObject go) the collider object in front of go that a click on go would hit instead, or null.
//   Hit(GameObject go)     the object a click on go reaches (the one in front, else go unless its own Collider is off), or null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] s_held = new bool[3];
        internal static readonly bool[] s_down = new bool[3];
        internal static readonly bool[] s_up = new bool[3];
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && s_held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && s_down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && s_up[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }
    }

    public static class PlayerInput
    {
        private static readonly Queue<Action> s_frames = new Queue<Action>();

        public static Func<Vector3, Vector3> WorldToScreen = world =>
            Camera.main != null ? Camera.main.WorldToScreenPoint(world) : new Vector3(world.x, world.y, 0f);

        public static int Pending
        {
            get { return s_frames.Count; }
        }

        public static void Click(string name)
        {
            Click(() => FindTarget(name), name);
        }

        public static void Click(GameObject gameObject)
        {
            Click(() => gameObject != null && gameObject.IsLive ? gameObject : null, gameObject != null ? gameObject.name : "null");
        }

        private static void Click(Func<GameObject> find, string name)
        {
            GameObject target = null;
            bool pressed = false;
            s_frames.Enqueue(() =>
            {
                target = find();
                if (target == null)
                {
                    Debug.LogError("PlayerInput.Click: no active object named '" + name + "'");
                    return;
                }
                GameObject hit = Hit(target);
                Input.mousePosition = WorldToScreen((hit ?? target).transform.position);
                SetButton(true);
                pressed = true;
                target = hit;
                if (target == null)
                {
                    return;
                }
                target.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            });
            s_frames.Enqueue(() =>
            {
                if (pressed)
                {
                    SetButton(false);
                }
                if (target == null)
                {
                    return;
                }
                target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
            });
        }

        public static void Press(float x, float y)
        {
            s_frames.Enqueue(() =>
            {
                Input.mousePosition = new Vector3(x, y, 0f);
                SetButton(true);
            });
            s_frames.Enqueue(() => SetButton(false));
        }

        public static void Drag(Vector3 from, Vector3 to, int frames)
        {
            s_frames.Enqueue(() =>
            {
                Input.mousePosition = from;
                SetButton(true);
            });
            for (int i = 1; i <= frames; i++)
            {
                float k = (float) i / frames;
                s_frames.Enqueue(() => Input.mousePosition = Vector3.Lerp(from, to, k));
            }
            s_frames.Enqueue(() => SetButton(false));
        }

        public static void KeyDown(KeyCode key)
        {
            s_frames.Enqueue(() => Input.s_keysDown.Add(key));
            s_frames.Enqueue(() => { });
        }

        public static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                s_frames.Enqueue(() => { });
            }
        }

        // The live object with that name or path suffix; the most recently created one wins.
        public static GameObject FindTarget(string nameOrPath)
        {
            string[] parts = nameOrPath.Split('/');
            GameObject found = null;
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.IsLive && go.name == parts[parts.Length - 1] && MatchesPath(go.transform, parts))
                {
                    found = go;
                }
            }
            return found;
        }

        public static GameObject Hit(GameObject target)
        {
            GameObject front = InFront(target);
            if (front != null)
            {
                return front;
            }
            Collider own = target.GetComponent<Collider>();
            return own != null && !own.enabled ? null : target;
        }

        public static GameObject InFront(GameObject target)
        {
            GameObject front = null;
            float z = target.transform.position.z;
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                Collider collider = go.IsLive ? go.GetComponent<Collider>() : null;
                if (collider != null && collider.enabled && go.transform.position.z < z)
                {
                    front = go;
                    z = go.transform.position.z;
                }
            }
            return front;
        }

        private static bool MatchesPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static void SetButton(bool held)
        {
            Input.s_held[0] = held;
            Input.s_down[0] = held;
            Input.s_up[0] = !held;
        }

        internal static void BeginFrame()
        {
            Array.Clear(Input.s_down, 0, 3);
            Array.Clear(Input.s_up, 0, 3);
            Input.s_keysDown.Clear();
            if (s_frames.Count > 0)
            {
                s_frames.Dequeue()();
            }
        }

        internal static void Reset()
        {
            s_frames.Clear();
            Array.Clear(Input.s_held, 0, 3);
            BeginFrame();
            Input.mousePosition = Vector3.zero;
        }
    }
}
