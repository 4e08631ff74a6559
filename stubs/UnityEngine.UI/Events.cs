// Stand-in for UnityEngine.Events (UnityAction, UnityEvent: runtime listeners plus the persistent calls a
// view wires, kept through RemoveAllListeners as Unity keeps them), UnityEngine.EventSystems (drag
// handlers and PointerEventData, which the host sends) and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Headless;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }
        internal readonly List<PersistentCall> persistent = new List<PersistentCall>();

        internal void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
            {
                if (call.target == null) continue;
                var m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == call.method && x.GetParameters().Length == (call.argument == null ? 0 : 1));
                var args = call.argument == null ? new object[0]
                    : new[] { Convert.ChangeType(call.argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                try { m.Invoke(call.target, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var c in persistent)
                copy.persistent.Add(new PersistentCall { target = map.TryGetValue(c.target, out var t) ? t : c.target, method = c.method, argument = c.argument });
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Activation destroys the current root objects and instantiates the root view of that name.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}
