// Stand-in for the engine's modules that the scripts use: UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement, TextMeshPro (TMPro) and the
// mobile-notifications package (Unity.Notifications.iOS), whose device centre grants, logs and
// keeps what is scheduled.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Persistent listeners are the ones a prefab holds (its OnClick list): a copy points them at
    /// the copied objects. Listeners added at run time are not copied.
    /// </summary>
    public class UnityEvent
    {
        List<UnityAction> persistent = new List<UnityAction>();
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in persistent.ToArray()) call();
            foreach (UnityAction call in calls.ToArray()) call();
        }

        internal UnityEvent Copy(Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in persistent)
                copy.persistent.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), Host.Remap(call.Target, map), call.Method));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.size;
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.nextScene = sceneName;

        /// <summary>progress climbs over frames and holds at 0.9 until allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.loading = new AsyncOperation { scene = sceneName };
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}

namespace Unity.Notifications.iOS
{
    [Flags]
    public enum AuthorizationOption { Badge = 1, Sound = 2, Alert = 4 }

    /// <summary>The device grants the request; it is finished on the next frame.</summary>
    public class AuthorizationRequest
    {
        readonly float asked = Time.time;
        public AuthorizationRequest(AuthorizationOption authorizationOption, bool registerForRemoteNotifications) =>
            Debug.Log("Notification authorization requested: " + authorizationOption);
        public bool IsFinished => Time.time > asked;
        public bool Granted => IsFinished;
    }

    public class iOSNotificationTimeIntervalTrigger
    {
        public TimeSpan TimeInterval;
    }

    public class iOSNotification
    {
        public string Body;
        public iOSNotificationTimeIntervalTrigger Trigger;
    }

    public static class iOSNotificationCenter
    {
        static readonly List<iOSNotification> scheduled = new List<iOSNotification>();

        public static void ScheduleNotification(iOSNotification notification)
        {
            scheduled.Add(notification);
            Debug.Log("Notification scheduled in " + notification.Trigger.TimeInterval + ": " + notification.Body);
        }

        public static void RemoveAllScheduledNotifications()
        {
            scheduled.Clear();
            Debug.Log("Scheduled notifications removed");
        }

        public static iOSNotification[] GetScheduledNotifications() => scheduled.ToArray();
    }
}
