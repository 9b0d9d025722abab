// Stand-in for the Spine runtime (Spine, Spine.Unity). The skeleton art is missing, so a skeleton plays
// placeholder data: every animation lasts a set time and carries the events the art would fire.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public string String { get; }
        public float Time { get; }
        public Event(float time, EventData data, string str) { Time = time; Data = data; String = str; }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        /// <summary>
        /// Stored but never read by Update in this stub; in Spine it decides whether events fire
        /// while an entry mixes out.
        /// </summary>
        public float EventThreshold { get; set; }
        internal TrackEntry next;
        public override string ToString() => Animation.Name;
    }

    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count => Items.Length;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;
        public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();
        readonly Unity.SkeletonDataAsset data;

        public AnimationState(Unity.SkeletonDataAsset data) { this.data = data ?? new Unity.SkeletonDataAsset(); }

        TrackEntry Entry(string name, bool loop) => new TrackEntry { Animation = new Animation(name, data.DurationOf(name)), Loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < Tracks.Count ? Tracks.Items[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (Tracks.Count <= trackIndex) Array.Resize(ref Tracks.Items, trackIndex + 1);
            return Tracks.Items[trackIndex] = Entry(animationName, loop);
        }

        /// <summary>
        /// delay is ignored here, so the queued entry takes over only when the current one
        /// completes; Spine uses delay to time its start.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            return last.next = Entry(animationName, loop);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                var e = Tracks.Items[i];
                if (e == null || delta <= 0) continue;
                float dur = Math.Max(e.Animation.Duration, 1e-3f), from = e.TrackTime, to = from + delta;
                e.TrackTime = to;
                for (float start = from; start < to && Tracks.Items[i] == e;)
                {
                    float loopStart = e.Loop ? (float)Math.Floor(start / dur) * dur : 0, end = Math.Min(to, loopStart + dur);
                    if (start >= loopStart + dur) break;
                    foreach (var ev in data.EventsOf(e.Animation.Name).Where(ev => ev.Time >= start - loopStart && ev.Time < end - loopStart))
                        Event?.Invoke(e, ev);
                    if (end >= loopStart + dur && Tracks.Items[i] == e)
                    {
                        Complete?.Invoke(e);
                        if (Tracks.Items[i] == e && e.next != null) Tracks.Items[i] = e.next;
                    }
                    start = end;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Placeholder skeleton data: durations and events per animation name (every name exists).</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        const float DefaultDuration = 1f;
        readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        readonly List<(string animation, Event e)> events = new List<(string, Event)>();

        public SkeletonDataAsset Duration(string animation, float seconds) { durations[animation] = seconds; return this; }
        public SkeletonDataAsset Event(string animation, float time, string eventName, string eventString)
        {
            events.Add((animation, new Event(time, new EventData(eventName), eventString)));
            return this;
        }
        /// <summary>
        /// Any name gives an animation, 1 s long unless set; Spine's SetAnimation throws for a name
        /// the skeleton data does not contain.
        /// </summary>
        internal float DurationOf(string animation) => durations.TryGetValue(animation, out var d) ? d : DefaultDuration;
        internal IEnumerable<Event> EventsOf(string animation) => events.Where(e => e.animation == animation).Select(e => e.e).ToList();
    }

    public class SkeletonAnimation : Behaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        public bool loop;
        [SerializeField] string animationName;
        [NonSerialized] AnimationState animationState;

        public AnimationState state => animationState ??= new AnimationState(skeletonDataAsset);
        public AnimationState AnimationState => state;
        public string AnimationName
        {
            get => animationState?.GetCurrent(0)?.Animation.Name ?? animationName;
            set { animationName = value; if (awoken) state.SetAnimation(0, value, loop); }
        }

        void Awake() { if (!string.IsNullOrEmpty(animationName)) state.SetAnimation(0, animationName, loop); }
        void Update() => state.Update(Time.deltaTime * timeScale);
    }

    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        [NonSerialized] AnimationState animationState;

        public AnimationState AnimationState => animationState ??= new AnimationState(skeletonDataAsset);

        void Update() => AnimationState.Update(Time.deltaTime * timeScale);
    }
}
