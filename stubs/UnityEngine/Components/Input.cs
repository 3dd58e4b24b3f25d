// Stand-in for UnityEngine's Screen and Input (engine not available here): a fixed 1920x1080 screen,
// one mouse pointer (button 0) and key presses, fed by the host through HostInput. The host's queued
// events are applied once per frame, in the engine's BeforeUpdate or at the frame's first Input read
// if another BeforeUpdate handler reads first, and the pointer events of the frame are sent then.
// The Down/Up flags are cleared after the frame, so they are true for exactly one frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        internal enum Kind { Down, Move, Up, Key }

        private struct HostEvent
        {
            public Kind kind;
            public Vector2 screen;
            public KeyCode key;
        }

        private static readonly List<HostEvent> pending = new List<HostEvent>();
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();
        private static Vector3 position;
        private static bool held, down, up, sampled;

        static Input()
        {
            Engine.BeforeUpdate += Sample;
            Engine.AfterFrame += () =>
            {
                down = up = sampled = false;
                keysDown.Clear();
            };
            Engine.Resetting += () =>
            {
                pending.Clear();
                keysDown.Clear();
                position = Vector3.zero;
                held = down = up = sampled = false;
                PointerDispatch.Clear();
            };
        }

        public static Vector3 mousePosition { get { Sample(); return position; } }

        public static bool GetMouseButtonDown(int button) { Sample(); return button == 0 && down; }

        public static bool GetMouseButton(int button) { Sample(); return button == 0 && held; }

        public static bool GetMouseButtonUp(int button) { Sample(); return button == 0 && up; }

        public static bool GetKeyDown(KeyCode key) { Sample(); return keysDown.Contains(key); }

        internal static void Enqueue(Kind kind, Vector2 screen, KeyCode key = KeyCode.None)
        {
            pending.Add(new HostEvent { kind = kind, screen = screen, key = key });
            sampled = false;
        }

        /// <summary>Applies the queued events in order and sends their pointer events.</summary>
        private static void Sample()
        {
            if (sampled)
            {
                return;
            }
            sampled = true;
            HostEvent[] events = pending.ToArray();
            pending.Clear();
            foreach (HostEvent e in events)
            {
                if (e.kind == Kind.Key)
                {
                    keysDown.Add(e.key);
                    continue;
                }
                position = e.screen;
                if (e.kind == Kind.Down)
                {
                    held = down = true;
                    PointerDispatch.Press(e.screen);
                }
                else if (e.kind == Kind.Move)
                {
                    PointerDispatch.Move(e.screen);
                }
                else
                {
                    held = false;
                    up = true;
                    PointerDispatch.Release(e.screen);
                }
            }
        }
    }

    /// <summary>Host side: queues pointer (screen pixels) and key input for the next frame.</summary>
    public static class HostInput
    {
        public static void PointerDown(Vector2 screen) => Input.Enqueue(Input.Kind.Down, screen);

        public static void PointerMove(Vector2 screen) => Input.Enqueue(Input.Kind.Move, screen);

        public static void PointerUp(Vector2 screen) => Input.Enqueue(Input.Kind.Up, screen);

        public static void KeyDown(KeyCode key) => Input.Enqueue(Input.Kind.Key, Vector2.zero, key);
    }
}
