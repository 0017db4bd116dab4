// Stand-in for the Spine runtime (namespace Spine): skeletons, slots, skins, attachments, animations and
// the AnimationState track machine. Keeps the state callers set and read and runs track time and the
// queue; poses and draws nothing. Skeleton data here is blank (no slots, skins, attachments or keyed
// events), so any animation name is accepted with a duration of 0 and no keyed event is ever fired.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    // List whose backing array is exposed as Items; here only ever the empty slot list of blank data.
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;
    }

    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name) { Name = name; }
    }

    // A keyed event as a track fires it (the time is not kept: nobody reads it).
    public class Event
    {
        public EventData Data { get; private set; }
        public int Int;

        public Event(float time, EventData data) { Data = data; }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration;

        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    // Blank data holds none, so none is ever made here.
    public class Attachment
    {
        public string Name { get; private set; }
    }

    // A named skin; with blank data it holds no attachments.
    public class Skin
    {
        public string Name { get; private set; }

        public Skin(string name) { Name = name; }
    }

    // Blank data holds none, so none is ever made here.
    public class SlotData
    {
        public int Index { get; private set; }
        public string Name { get; private set; }
    }

    public class Slot
    {
        private Color mColor = new Color(1f, 1f, 1f, 1f);
        public SlotData Data { get; private set; }
        public Attachment Attachment { get; set; }

        public void SetColor(Color color) { mColor = color; }
        public Color GetColor() { return mColor; }
    }

    // Setup data of a skeleton. The blank data used here has no slots, skins or animations; an animation
    // asked for by name that the data lacks is made on the spot with a duration of 0 and kept.
    public class SkeletonData
    {
        internal readonly List<Skin> mSkins = new List<Skin>();
        internal readonly List<Animation> mAnimations = new List<Animation>();

        public Animation FindAnimation(string name)
        {
            foreach (Animation a in mAnimations) if (a.Name == name) return a;
            Animation made = new Animation(name, 0f);
            mAnimations.Add(made);
            return made;
        }

        internal Skin FindSkin(string name)
        {
            foreach (Skin s in mSkins) if (s.Name == name) return s;
            return null;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; private set; }
        public ExposedList<Slot> Slots { get; private set; }
        public Skin Skin { get; private set; }
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            Slots = new ExposedList<Slot>();   // blank data has no slots
        }

        // Null when no slot has that name (always, with blank data).
        public Slot FindSlot(string slotName)
        {
            for (int i = 0; i < Slots.Count; i++) if (Slots.Items[i].Data.Name == slotName) return Slots.Items[i];
            return null;
        }

        // A skin the data lacks is taken as a new empty skin of that name (blank data has no skins).
        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null)
            {
                skin = new Skin(skinName);
                Data.mSkins.Add(skin);
            }
            Skin = skin;
        }

        // Blank data: no skin holds an attachment, so none is found.
        public Attachment GetAttachment(int slotIndex, string attachmentName) { return null; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        internal bool Loop;
        public float TrackTime;
        public float TimeScale = 1f;
        public float MixDuration;
        // Speed the game asked for, before its game-timer multiplier is applied into TimeScale.
        public float m_DAWNENGINE_CurrentRequestedTimeScale = 1f;

        internal float mDelay;          // current entry: seconds to wait; queued entry: start time on the previous entry's track time
        internal float mTrackEnd = float.MaxValue;
        internal TrackEntry mNext;

        // True once the track time has reached the animation's duration.
        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }
    }

    // Tracks of entries, each with a queue. Update advances each current entry's track time (after its
    // delay); a queued entry takes over once the track time reaches its start, and an empty animation
    // clears its track once its mix duration has passed. Only the keyed-event hook is offered (src
    // subscribes to no other), and blank data has no keyed events to fire on it.
    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        private readonly SkeletonData mData;
        private readonly List<TrackEntry> mTracks = new List<TrackEntry>();

        public event TrackEntryEventDelegate Event;

        public AnimationState(SkeletonData data) { mData = data; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < mTracks.Count ? mTracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetCurrent(trackIndex, mData.FindAnimation(animationName), loop);
        }

        // Queues after the last entry of the track. delay > 0: start that many seconds into the previous
        // entry; delay <= 0: start once the previous entry completes (its current loop, when looping).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = mData.FindAnimation(animationName);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetCurrent(trackIndex, animation, loop);
                first.mDelay = Math.Max(delay, 0f);
                return first;
            }
            while (last.mNext != null) last = last.mNext;
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            if (delay <= 0f)
            {
                float duration = last.Animation.Duration;
                if (duration <= 0f) delay = last.TrackTime;
                else if (last.Loop) delay = duration * (1 + (int)(last.TrackTime / duration));
                else delay = Math.Max(duration, last.TrackTime);
            }
            entry.mDelay = delay;
            last.mNext = entry;
            return entry;
        }

        // Plays nothing on the track; the track is emptied once mixDuration has passed.
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetCurrent(trackIndex, EmptyAnimation, false);
            entry.MixDuration = mixDuration;
            entry.mTrackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (GetCurrent(trackIndex) != null) mTracks[trackIndex] = null;
        }

        // Drops the entries queued after the track's current one.
        public void ClearQueuedTracksForCurrentTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) current.mNext = null;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < mTracks.Count; i++)
            {
                TrackEntry current = mTracks[i];
                if (current == null) continue;

                float d = delta * current.TimeScale;
                if (current.mDelay > 0f)
                {
                    current.mDelay -= d;
                    if (current.mDelay > 0f) continue;
                    d = -current.mDelay;
                    current.mDelay = 0f;
                }
                current.TrackTime += d;

                TrackEntry next = current.mNext;
                if (next != null)
                {
                    if (current.TrackTime < next.mDelay) continue;
                    next.TrackTime = current.TrackTime - next.mDelay;
                    next.mDelay = 0f;
                    mTracks[i] = next;
                }
                else if (current.TrackTime >= current.mTrackEnd) mTracks[i] = null;
            }
        }

        private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.TrackIndex = trackIndex;
            entry.Animation = animation;
            entry.Loop = loop;
            return entry;
        }

        // Makes a new entry current at once; the old one and its queue are dropped.
        private TrackEntry SetCurrent(int trackIndex, Animation animation, bool loop)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex", "trackIndex must be >= 0.");
            while (mTracks.Count <= trackIndex) mTracks.Add(null);
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            mTracks[trackIndex] = entry;
            return entry;
        }
    }
}
