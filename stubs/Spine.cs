// Stand-in for the Spine runtime (namespace Spine): skeletons, slots, skins, attachments, animations and
// the AnimationState track machine. Keeps the state callers set and read and runs track time, Start,
// Complete, End and the queue; poses and draws nothing. Skeleton data here is blank (no slots, skins or
// keyed events), so any animation name is accepted with a duration of 0.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    // Growable list whose backing array is exposed as Items (as the runtime does for speed).
    public class ExposedList<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList(int capacity = 4) { Items = new T[Math.Max(capacity, 1)]; }

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }
    }

    public class EventData
    {
        public string Name { get; private set; }
        public int Int;

        public EventData(string name) { Name = name; }
    }

    // A keyed event as fired on a track; Int defaults to the EventData's value.
    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int;

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
            Int = data.Int;
        }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration;

        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class Attachment
    {
        public string Name { get; private set; }

        public Attachment(string name) { Name = name; }
    }

    // Attachments keyed by slot index and attachment name.
    public class Skin
    {
        private readonly Dictionary<KeyValuePair<int, string>, Attachment> mAttachments = new Dictionary<KeyValuePair<int, string>, Attachment>();
        public string Name { get; private set; }

        public Skin(string name) { Name = name; }

        internal Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment a;
            return mAttachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out a) ? a : null;
        }
    }

    public class SlotData
    {
        public int Index { get; private set; }
        public string Name { get; private set; }

        public SlotData(int index, string name) { Index = index; Name = name; }
    }

    public class Slot
    {
        private Color mColor = new Color(1f, 1f, 1f, 1f);
        public SlotData Data { get; private set; }
        public Attachment Attachment { get; set; }

        public Slot(SlotData data) { Data = data; }

        public void SetColor(Color color) { mColor = color; }
        public Color GetColor() { return mColor; }
    }

    // Setup data of a skeleton. The blank data used here has no slots, skins or animations; an animation
    // asked for by name that the data lacks is made on the spot with a duration of 0 and kept.
    public class SkeletonData
    {
        internal readonly List<SlotData> mSlots = new List<SlotData>();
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
            Slots = new ExposedList<Slot>(data.mSlots.Count);
            foreach (SlotData sd in data.mSlots) Slots.Add(new Slot(sd));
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

        // Looks in the current skin; null when it has no such attachment (or no skin is set).
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null || Skin == null) return null;
            return Skin.GetAttachment(slotIndex, attachmentName);
        }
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
        internal bool mStartPending = true;
        internal bool mCompletedOnce;
        internal TrackEntry mNext;

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        // True once the track time has reached the animation's duration.
        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnInterrupt() { if (Interrupt != null) Interrupt(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnDispose() { if (Dispose != null) Dispose(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
    }

    // Tracks of entries. Start fires at the first Update after an entry becomes current (so handlers
    // added to the entry SetAnimation returns still see it); Complete fires as track time passes the
    // animation's duration (each loop; with duration 0 once per Update when looping, once otherwise);
    // a queued entry then takes over: End and Dispose on the old one, Start on the new one.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        private readonly SkeletonData mData;
        private readonly List<TrackEntry> mTracks = new List<TrackEntry>();

        public float TimeScale = 1f;

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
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
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            mTracks[trackIndex] = null;
            ClearNext(current);
            FireEnd(current);
        }

        // Drops the entries queued after the track's current one.
        public void ClearQueuedTracksForCurrentTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) ClearNext(current);
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < mTracks.Count; i++)
            {
                TrackEntry current = mTracks[i];
                if (current == null) continue;
                if (current.mStartPending)
                {
                    current.mStartPending = false;
                    FireStart(current);
                    if (mTracks[i] != current) continue;
                }

                float d = delta * current.TimeScale;
                if (current.mDelay > 0f)
                {
                    current.mDelay -= d;
                    if (current.mDelay > 0f) continue;
                    d = -current.mDelay;
                    current.mDelay = 0f;
                }

                float previous = current.TrackTime;
                current.TrackTime += d;
                float duration = current.Animation.Duration;
                if (current.Loop)
                {
                    int loops = duration > 0f ? (int)(current.TrackTime / duration) - (int)(previous / duration) : 1;
                    for (int n = 0; n < loops && mTracks[i] == current; n++) FireComplete(current);
                }
                else if (!current.mCompletedOnce && current.TrackTime >= duration)
                {
                    current.mCompletedOnce = true;
                    FireComplete(current);
                }
                if (mTracks[i] != current) continue;

                TrackEntry next = current.mNext;
                if (next != null)
                {
                    if (current.TrackTime < next.mDelay) continue;
                    next.TrackTime = current.TrackTime - next.mDelay;
                    next.mDelay = 0f;
                    next.mStartPending = false;
                    current.mNext = null;
                    mTracks[i] = next;
                    FireEnd(current);
                    if (mTracks[i] == next) FireStart(next);
                }
                else if (current.TrackTime >= current.mTrackEnd)
                {
                    mTracks[i] = null;
                    FireEnd(current);
                }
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

        // Makes a new entry current at once; the old one is interrupted and ended, its queue dropped.
        private TrackEntry SetCurrent(int trackIndex, Animation animation, bool loop)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex", "trackIndex must be >= 0.");
            while (mTracks.Count <= trackIndex) mTracks.Add(null);
            TrackEntry old = mTracks[trackIndex];
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            mTracks[trackIndex] = entry;
            if (old != null)
            {
                ClearNext(old);
                old.OnInterrupt();
                if (Interrupt != null) Interrupt(old);
                FireEnd(old);
            }
            return entry;
        }

        private void ClearNext(TrackEntry entry)
        {
            TrackEntry next = entry.mNext;
            entry.mNext = null;
            for (; next != null; next = next.mNext) FireDispose(next);
        }

        private void FireStart(TrackEntry e) { e.OnStart(); if (Start != null) Start(e); }
        private void FireComplete(TrackEntry e) { e.OnComplete(); if (Complete != null) Complete(e); }
        private void FireDispose(TrackEntry e) { e.OnDispose(); if (Dispose != null) Dispose(e); }
        private void FireEnd(TrackEntry e) { e.OnEnd(); if (End != null) End(e); FireDispose(e); }
    }
}
