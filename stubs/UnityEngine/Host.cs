// A plain stand-in for the Unity engine: no rendering, physics, assets or editor.
// The host side: what the Unity player does around the scripts, driven by the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// The scenes by name, each an action that builds its GameObjects.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>
        /// The GameObjects of the loaded scene.
        /// </summary>
        public static List<GameObject> scene = new List<GameObject>();
        /// <summary>
        /// The GameObject under the mouse pointer, or null.
        /// </summary>
        public static GameObject pointer;
        internal static List<Routine> routines = new List<Routine>();
        internal static GameObject lastPointer;
        static bool isClicked;
        static double time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        /// <summary>
        /// A click of the left button, seen by the next frame.
        /// </summary>
        public static void Click()
        {
            isClicked = true;
        }

        /// <summary>
        /// One frame, in Unity's order: Start, the mouse messages, Update, then the coroutines whose
        /// wait has run out.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Time.smoothDeltaTime = deltaTime;
            Input.isMouseDown = isClicked;
            isClicked = false;
            foreach (MonoBehaviour script in Scripts().Where(script => !script.isStarted))
            {
                script.isStarted = true;
                Send(script, "Start");
            }
            if (lastPointer != null && lastPointer != pointer && lastPointer.activeSelf)
            {
                lastPointer.components.ForEach(script => Send(script, "OnMouseExit"));
            }
            if (pointer != null && pointer.activeSelf)
            {
                pointer.components.ForEach(script => Send(script, "OnMouseOver"));
            }
            lastPointer = pointer;
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, "Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.resumeAt <= time && routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a routine on to its next yield, or drops it when it ends or throws.
        /// </summary>
        static void Step(Routine routine)
        {
            try
            {
                if (routine.steps.MoveNext())
                {
                    routine.resumeAt = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            routines.Remove(routine);
        }

        /// <summary>
        /// The scripts on active GameObjects, in scene order.
        /// </summary>
        static List<MonoBehaviour> Scripts()
        {
            return scene.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Calls a message method, public or private, if the script has one; a throw is written to
        /// standard error and the frame goes on. A script whose GameObject was deactivated earlier in
        /// the frame gets no message.
        /// </summary>
        static void Send(Component script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null || !script.gameObject.activeSelf)
            {
                return;
            }
            try
            {
                method.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
