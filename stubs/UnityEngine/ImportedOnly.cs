// Stand-in for Unity engine namespaces that the game imports but of which it uses nothing
// (UnityEngine.Rendering, UnityEngine.Serialization, UnityEngine.SocialPlatforms, UnityEngine.Events).
// Not Unity's code: they only need to exist. UnityEngine.Events also holds the UnityEvent behind Button.onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Events
{
    // A list of listeners called in order by Invoke.
    public class UnityEvent
    {
        readonly List<Action> m_Listeners = new List<Action>();

        public void AddListener(Action call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(Action call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (Action a in m_Listeners.ToArray())
                a();
        }
    }
}
