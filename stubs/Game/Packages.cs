// Stand-ins of small outside packages the scripts use: the LOD switcher, the HUD marker manager, the particle pack's
// collision handler, Chronos (time rewinding) and net.evtanex (singletons, frame-rate counter, quality chooser).
using System.Collections.Generic;
using UnityEngine;

public class LODSwitcher : MonoBehaviour
{
    public int lodLevel;
    public int GetLODLevel() => lodLevel;
}

/// <summary>The HUD marker of its object, shown while enabled (nothing is drawn here).</summary>
public class bl_HudManager : MonoBehaviour { }

namespace DigitalRuby.PyroParticles
{
    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, Collision collision);
    }
}

namespace Chronos
{
    /// <summary>A clock of the scene; a negative localTimeScale runs the recorders bound to it backward.</summary>
    public class GlobalClock : MonoBehaviour
    {
        public float localTimeScale = 1f;
        public float deltaTime => Time.deltaTime * localTimeScale;
    }

    /// <summary>
    /// Records its component's snapshot every recordingInterval as its clock goes forward and, while the clock runs
    /// backward, goes back through them, blending the two around the current time.
    /// </summary>
    public abstract class Recorder<TSnapshot> : MonoBehaviour
    {
        public GlobalClock clock;
        public float recordingInterval = 0.5f;
        public float recordingDuration = 30f;
        readonly List<float> times = new List<float>();
        readonly List<TSnapshot> snapshots = new List<TSnapshot>();
        float time, lastRecord = float.NegativeInfinity;

        protected abstract TSnapshot CopySnapshot();
        protected abstract void ApplySnapshot(TSnapshot snapshot);
        protected abstract TSnapshot LerpSnapshots(TSnapshot from, TSnapshot to, float t);

        protected virtual void Awake()
        {
            if (clock == null) clock = GameObject.Find("Timekeeper")?.GetComponent<GlobalClock>();
        }

        protected virtual void Update()
        {
            float delta = clock != null ? clock.deltaTime : Time.deltaTime;
            if (delta >= 0)
            {
                time += delta;
                if (time - lastRecord < recordingInterval) return;
                while (times.Count > 0 && times[times.Count - 1] >= time) { times.RemoveAt(times.Count - 1); snapshots.RemoveAt(snapshots.Count - 1); }
                times.Add(time); snapshots.Add(CopySnapshot()); lastRecord = time;
                while (times.Count > 1 && time - times[0] > recordingDuration) { times.RemoveAt(0); snapshots.RemoveAt(0); }
                return;
            }
            if (times.Count == 0) return;
            time = Mathf.Max(times[0], time + delta);
            lastRecord = time;
            int i = times.FindLastIndex(t => t <= time);
            if (i < 0 || i == times.Count - 1) { ApplySnapshot(snapshots[i < 0 ? 0 : i]); return; }
            ApplySnapshot(LerpSnapshots(snapshots[i], snapshots[i + 1], (time - times[i]) / (times[i + 1] - times[i])));
        }
    }
}

namespace net.evtanex.Singleton
{
    /// <summary>The scene's one T, made (and elected) when there is none.</summary>
    public static class Singleton<T> where T : SingletonBase
    {
        public static T Instance
        {
            get
            {
                T found = Object.FindObjectOfType<T>();
                if (found != null) return found;
                found = new GameObject(typeof(T).Name).AddComponent<T>();
                found.Elect();
                return found;
            }
        }
    }
}

namespace net.evtanex.FPSCounter
{
    /// <summary>Frames per second over the frames it has seen in the last second of real time.</summary>
    public class FramerateCounter : Singleton.SingletonBase
    {
        readonly Queue<float> frames = new Queue<float>();
        public float currentFrameRate { get; private set; }
        public override void Elect() { }
        void Update()
        {
            frames.Enqueue(Time.unscaledDeltaTime);
            float total = 0;
            foreach (float f in frames) total += f;
            while (frames.Count > 1 && total - frames.Peek() >= 1f) total -= frames.Dequeue();
            currentFrameRate = total > 0 ? frames.Count / total : 0;
        }
    }
}

namespace net.evtanex.AutoQualityChooser
{
    public class AutoQualityChooser : Singleton.SingletonBase
    {
        public AutoQualityChooserSettings settings = new AutoQualityChooserSettings();
        public override void Elect() { }
    }
}
